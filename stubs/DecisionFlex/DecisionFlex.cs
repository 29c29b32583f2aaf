// DecisionFlex stand-in (replaces TenPN's DecisionFlex asset): scores the child actions by their considerations in each context and performs the best.
using System.Collections.Generic;
using UnityEngine;

namespace TenPN.DecisionFlex
{
    public abstract class Action : MonoBehaviour
    {
        public abstract void Perform(IContext context);
    }

    public abstract class Consideration : MonoBehaviour
    {
        public abstract float Score(IContext context);
    }

    public class ContextConsideration : Consideration
    {
        public string ContextName;
        public float Min;
        public float Max = 1f;
        public bool Invert;

        public override float Score(IContext context)
        {
            if (!context.HasContext(ContextName))
            {
                return 0f;
            }
            var score = Mathf.InverseLerp(Min, Max, context.GetContext<float>(ContextName));
            return Invert ? 1f - score : score;
        }
    }

    public class DecisionFlex : MonoBehaviour
    {
        public Logging Logging;

        public void Decide()
        {
            var factory = GetComponentInChildren<ContextFactory>();
            var contexts = factory != null ? factory.AllContexts(Logging) : new List<IContext> { new ContextDictionary() };
            Action best = null;
            IContext bestContext = null;
            var bestScore = 0f;
            foreach (var action in GetComponentsInChildren<Action>())
            {
                foreach (var context in contexts)
                {
                    var score = Score(action, context);
                    if (Logging == Logging.Loud)
                    {
                        Debug.Log(name + ": " + action.name + " scores " + score);
                    }
                    if (score > bestScore)
                    {
                        best = action;
                        bestContext = context;
                        bestScore = score;
                    }
                }
            }
            if (best != null)
            {
                if (Logging == Logging.Loud)
                {
                    Debug.Log(name + ": performs " + best.name);
                }
                best.Perform(bestContext);
            }
        }

        private float Score(Action action, IContext context)
        {
            var score = 1f;
            for (var node = action.transform; node != null && node != transform; node = node.parent)
            {
                foreach (var consideration in node.GetComponents<Consideration>())
                {
                    score *= consideration.Score(context);
                }
            }
            return score;
        }
    }

    public class DecisionTicker : MonoBehaviour
    {
        public float Period;

        private float elapsed;

        protected void MakeDecision()
        {
            var decisionFlex = GetComponentInParent<DecisionFlex>();
            if (decisionFlex != null)
            {
                decisionFlex.Decide();
            }
        }

        private void Update()
        {
            if (Period > 0f && (elapsed += Time.deltaTime) >= Period)
            {
                elapsed = 0f;
                MakeDecision();
            }
        }
    }
}
