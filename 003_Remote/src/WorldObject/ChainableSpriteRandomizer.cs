/*
 * Each time the object is enabled, shows exactly one child, picked at random using the matching
 * entry of Weights as its relative chance.
 */
using System.Linq;
using UnityEngine;

namespace WorldObject
{
    public class ChainableSpriteRandomizer : MonoBehaviour
    {
        public int[] Weights;
        private int totalWeights;

        private void Awake()
        {
            totalWeights = Weights.Sum();
        }

        private void OnEnable()
        {
            int index = GetRandomIndex();

            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(i == index);
            }
        }

        private int GetRandomIndex()
        {
            // Integer Random.Range excludes its upper bound, so value runs from 0 to totalWeights;
            // with Weights {1,3}, a value of 0 or 1 gives index 0, and 2 to 4 give index 1.
            int value = Mathf.FloorToInt(Random.Range(0, totalWeights + 1));
            int index = 0;

            foreach (var weight in Weights)
            {
                if (value <= weight)
                {
                    return index;
                }

                value -= weight;
                index++;
            }

            return 0;
        }
    }
}
