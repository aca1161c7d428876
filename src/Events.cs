/*
 * Holds, as a scene component, the pool of event definitions and a list of secondary actions.
 */
using UnityEngine;
using System.Collections.Generic;

public class Events : MonoBehaviour
{
    public List<BaseEvent> eventsPool;

    public List<eventAction> secondaryActions;
}
