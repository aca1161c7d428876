// Stand-in for Apex Utility AI (the AI itself): the context, scorers and actions the project's
// AI classes derive from, and one AI as data (qualifiers with their scorers and action, plus a
// default action). A qualifier scores the sum of its scorers; the best one above 0 acts, else the
// default action. Scene builders put an AI together in code from the project's classes.
using System;
using System.Collections.Generic;

namespace Apex.AI
{
    public interface IAIContext { }

    public interface IContextProvider
    {
        IAIContext GetContext(Guid aiId);
    }

    public abstract class ActionBase
    {
        public abstract void Execute(IAIContext context);
    }

    /// <summary>An action that picks one of several options with its option scorers.</summary>
    public abstract class ActionWithOptions<T> : ActionBase
    {
        public List<OptionScorerBase<T>> scorers = new List<OptionScorerBase<T>>();

        /// <summary>
        /// The option with the highest sum of scores (the first on a tie); an option must score
        /// above 0 to be chosen, so none usable gives default (null).
        /// </summary>
        protected T GetBest(IAIContext context, IList<T> options)
        {
            T best = default(T);
            float bestScore = 0f;
            for (int i = 0; i < options.Count; i++)
            {
                float sum = 0f;
                for (int j = 0; j < scorers.Count; j++) sum += scorers[j].Score(context, options[i]);
                if (sum > bestScore)
                {
                    best = options[i];
                    bestScore = sum;
                }
            }
            return best;
        }
    }

    public abstract class ContextualScorerBase
    {
        public float score;

        public abstract float Score(IAIContext context);
    }

    public abstract class OptionScorerBase<T>
    {
        public abstract float Score(IAIContext context, T option);
    }

    /// <summary>One choice of an AI: its score is the sum of its scorers.</summary>
    public class Qualifier
    {
        public List<ContextualScorerBase> scorers = new List<ContextualScorerBase>();
        public ActionBase action;

        internal float Score(IAIContext context)
        {
            float sum = 0f;
            for (int i = 0; i < scorers.Count; i++) sum += scorers[i].Score(context);
            return sum;
        }
    }

    /// <summary>
    /// One AI. Like an AI asset it is shared, not copied, by the clients of cloned objects (a
    /// UnityEngine.Object is kept by reference when a prefab is instantiated).
    /// </summary>
    public class UtilityAI : UnityEngine.Object
    {
        internal readonly Guid id = Guid.NewGuid();
        public List<Qualifier> qualifiers = new List<Qualifier>();
        public ActionBase defaultAction;

        /// <summary>The action of the best qualifier scoring above 0 (first on a tie), else the default.</summary>
        internal ActionBase Select(IAIContext context)
        {
            Qualifier best = null;
            float bestScore = 0f;
            for (int i = 0; i < qualifiers.Count; i++)
            {
                float s = qualifiers[i].Score(context);
                if (s > bestScore)
                {
                    best = qualifiers[i];
                    bestScore = s;
                }
            }
            return best != null ? best.action : defaultAction;
        }
    }
}
