/*
 * Extension helpers for Unity: setting a component's whole GameObject active or inactive, testing
 * for a component or adding one only if it is missing, picking a random list entry, and destroying
 * a transform's children. Activate defaults to true and hands off to SetActive.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Extensions
{
    public static class UnityExtensions
    {
        public static void SetActive(this Component component, bool active)
        {
            component.gameObject.SetActive(active);
        }

        public static void Activate(this Component component, bool active = true)
        {
            component.SetActive(active);
        }

        public static bool HasComponent<T>(this GameObject gameObject) where T : Component
        {
            return gameObject.GetComponent<T>() != null;
        }

        public static T GetOrCreateComponent<T>(this Component component) where T : Component
        {
            var existing = component.GetComponent<T>();
            return existing != null ? existing : component.gameObject.AddComponent<T>();
        }

        public static T Random<T>(this IList<T> list)
        {
            // The integer Range excludes its upper bound, so the index runs from 0 to Count-1; an
            // empty list has no valid index.
            return list[UnityEngine.Random.Range(0, list.Count)];
        }

        /// <summary>
        /// Destroys every child; they go at the end of the frame.
        /// </summary>
        public static void Clear(this Transform transform)
        {
            // Counting up by index works because Destroy is deferred, so childCount and the child
            // order stay the same while the loop runs.
            for (var i = 0; i < transform.childCount; i++)
            {
                Object.Destroy(transform.GetChild(i).gameObject);
            }
        }
    }
}
