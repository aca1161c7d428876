// Stand-in for Apex Utility AI (its component): UtilityAIComponent holds the clients of a
// GameObject. A client, once Start()ed, runs its AI every frame until Stop(): it asks the
// GameObject's IContextProvider for the context and executes the action the AI selects. Nothing
// runs while the component is disabled or its GameObject inactive or destroyed (no Update then).
using System;
using UnityEngine;

namespace Apex.AI
{
    /// <summary>Runs one AI for its GameObject. Cloned objects get their own, stopped client.</summary>
    [Serializable]
    public class UtilityAIClient
    {
        public UtilityAI ai;
        bool running;

        public void Start() { running = true; }

        public void Stop() { running = false; }

        internal void Tick(GameObject owner)
        {
            if (!running || ai == null) return;
            IAIContext context = owner.GetComponent<IContextProvider>().GetContext(ai.id);
            ActionBase action = ai.Select(context);
            if (action != null) action.Execute(context);
        }
    }
}

namespace Apex.AI.Components
{
    public class UtilityAIComponent : MonoBehaviour
    {
        public UtilityAIClient[] clients = new UtilityAIClient[0];

        void Update()
        {
            for (int i = 0; i < clients.Length; i++)
            {
                // An action may deactivate or disable this unit; the rest then waits.
                if (!isActiveAndEnabled) return;
                clients[i].Tick(gameObject);
            }
        }
    }
}
