/*
 * Scene object for one battle grid cell. It forwards mouse enter, left click and right click to
 * the battle manager, toggles the floor highlight and border objects, and holds the link to cover
 * that can be destroyed there. AdjustWorldPosition copies the object's position into its cell.
 */
using UnityEngine;

public class CellGo : MonoBehaviour {
    public Cell cell;

    public GameObject distanceGo;

    public GameObject distance2;

    public GameObject distanceSubtle;

    public GameObject distance2Subtle;

    public DestructibleCover coverToDestroy;

    public GameObject[] borders;

    public GameObject[] bordersBlue;

    public bool haveMessage;

    public string message;
    public int messageData;

    public void OnMouseEnter()
    {
        BattleManager.instance.EnterCell(this);
    }

    public void OnMouseDown()
    {
        BattleManager.instance.ClickCell(this);
    }

    /// <summary>
    /// Right clicks are checked each frame while hovering, because OnMouseDown reacts only to the
    /// left button.
    /// </summary>
    public void OnMouseOver()
    {
        if (Input.GetMouseButtonDown(1))
        {
            BattleManager.instance.RightClickCell(this);
        }
    }

    /// <summary>
    /// Type 0 to 3 picks which highlight to toggle, and other values toggle nothing. Turning any
    /// type off also hides the two non-subtle highlights, but a subtle one is hidden only when its
    /// own type is passed.
    /// </summary>
    public void ActivateFloorEffect(bool isOn, int type = 0)
    {
        switch (type)
        {
            case 0:
                if (distanceGo)
                    distanceGo.SetActive(isOn);
                break;
            case 1:
                distance2.SetActive(isOn);
                break;
            case 2:
                distanceSubtle.SetActive(isOn);
                break;
            case 3:
                distance2Subtle.SetActive(isOn);
                break;
        }
        if (!isOn)
        {
            if (distance2 != null)
            {
                distance2.SetActive(false);
            }
            if (distanceGo != null)
            {
                distanceGo.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Turning on shows one border at the given index, yellow or blue. Turning off hides them all,
    /// so bordersBlue must be at least as long as borders.
    /// </summary>
    public void ActivateBorder(bool isOn, int type, bool isYellow = false)
    {
        if (isOn)
        {
            if (isYellow)
                borders[type].SetActive(true);
            else
                bordersBlue[type].SetActive(true);
        }
        else
        {
            for (int i = 0; i < borders.Length; i++)
            {
                if(borders[i])
                 borders[i].SetActive(false);
                if (bordersBlue[i])
                    bordersBlue[i].SetActive(false);
            }
        }
    }

    public void AdjustWorldPosition()
    {
        cell.worldPosition = transform.position;
    }
}
