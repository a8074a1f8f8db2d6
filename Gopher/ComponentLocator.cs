using System;
using System.Collections.Generic;
using UnityEngine;

namespace Gopher
{
    /// <summary>
    /// Singleton class to locate and cache Components found with FindObjectOfType.
    /// </summary>
    public class ComponentLocator
    {
        private static ComponentLocator instance;

        private Dictionary<Type, Component> cache = new Dictionary<Type, Component>();

        public ComponentLocator() { }

        public static ComponentLocator Instance
        {
            get
            {
                if (instance == null)
                    instance = new ComponentLocator();
                return instance;
            }
        }

        /// <returns>The Component, or NULL if no Component is found.</returns>
        public TComponent GetOrNull<TComponent>() where TComponent : Component
        {
            Type type = typeof(TComponent);

            if (cache.TryGetValue(type, out Component comp))
            {
                // Unity's bool conversion is false for a destroyed component, so a destroyed
                // cached entry is dropped and the scene is searched again.
                if (comp)
                    return (TComponent)comp;
                else
                    Uncache(type);
            }

            // Find TComponent in scene
            comp = UnityEngine.Object.FindObjectOfType<TComponent>();
            if (comp)
            {
                Cache(comp);
                return (TComponent)comp;
            }

            // Not found
            return null;
        }

        /// <returns>The Component. Create a new globally-accessible instance if not found in the scene.</returns>
        public TComponent Get<TComponent>() where TComponent : Component
        {
            TComponent comp = GetOrNull<TComponent>();
            if (comp != null)
                return comp;

            // Not found: Create new GameObject
            Type type = typeof(TComponent);
            // The new object is named after the type and gets the component added on creation.
            GameObject go = new GameObject(type.Name, type);
            comp = go.GetComponent<TComponent>();
            if (comp)
            {
                Cache(comp);
                return comp;
            }

            return null;
        }

        public void Cache(Component comp)
        {
            // Keyed by the runtime type, so a subclass found for a base-type request is stored
            // under the subclass, and later base-type lookups search the scene again.
            cache[comp.GetType()] = comp;
        }

        public void Uncache(Type compType)
        {
            cache.Remove(compType);
        }

        public void ClearCache()
        {
            cache.Clear();
        }
    }
}
