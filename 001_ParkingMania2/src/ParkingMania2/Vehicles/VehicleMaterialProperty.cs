/*
 * Lets several renderers share one MaterialPropertyBlock, so per-vehicle shader values apply
 * without creating material instances. Renderers can be added or removed singly, as a collection,
 * or as everything under a transform. Each public setter writes one shader property into the
 * shared block and then pushes the block to every tracked renderer, so a renderer added later
 * receives all values set so far. RemoveRenderer clears the block from the renderer it drops.
 */
namespace ParkingMania2.Vehicles
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// With ExecuteInEditMode, Awake and the setters also run in the editor, so these values show
    /// on renderers outside play mode.
    /// </summary>
    [ExecuteInEditMode]
    public class VehicleMaterialProperty : MonoBehaviour
    {
        private MaterialPropertyBlock _properties;
        /// <summary>
        /// Serialized, so renderers assigned in the inspector are tracked without calling
        /// AddRenderer.
        /// </summary>
        [SerializeField]
        private List<Renderer> _renderers = new List<Renderer>();
        public event System.Action<Renderer> RendererAdded;

        /// <summary>
        /// Raises RendererAdded before the renderer joins the list, then pushes the shared block to
        /// every tracked renderer, including the new one. Adding the same renderer twice stores it
        /// twice.
        /// </summary>
        public void AddRenderer(Renderer renderer)
        {
            if (this.RendererAdded != null)
            {
                this.RendererAdded(renderer);
            }
            this._renderers.Add(renderer);
            this.UpdateRenderers();
        }

        /// <summary>
        /// Each AddRenderer call already refreshes every renderer, so the final UpdateRenderers
        /// only matters when the collection is empty.
        /// </summary>
        public void AddRenderers(IEnumerable<Renderer> renderers)
        {
            foreach (Renderer renderer in renderers)
            {
                this.AddRenderer(renderer);
            }
            this.UpdateRenderers();
        }

        /// <summary>
        /// Passing true includes renderers on inactive children, so parts that are currently hidden
        /// also get the shared values.
        /// </summary>
        public void AddRenderersInTransform(Transform root)
        {
            this.AddRenderers(root.GetComponentsInChildren<Renderer>(true));
        }

        private void Awake()
        {
            this._properties = new MaterialPropertyBlock();
        }

        public float Dirtiness
        {
            set
            {
                this.Properties.SetFloat("_Dirtiness", value);
                this.UpdateRenderers();
            }
        }

        public Color Color
        {
            set
            {
                this.Properties.SetColor("_Color", value);
                this.UpdateRenderers();
            }
        }

        public Color SecondColor
        {
            set
            {
                this.Properties.SetColor("_SecondColor", value);
                this.UpdateRenderers();
            }
        }

        /// <summary>
        /// Creates the block on first use, so the setters work even if they run before Awake.
        /// </summary>
        protected MaterialPropertyBlock Properties
        {
            get
            {
                if (this._properties == null)
                {
                    this._properties = new MaterialPropertyBlock();
                }
                return this._properties;
            }
        }

        public Matrix4x4 ReflectionRotation
        {
            set
            {
                this.Properties.SetMatrix("_Rotation", value);
                this.UpdateRenderers();
            }
        }

        public List<Renderer> Renderers
        {
            get
            {
                return this._renderers;
            }
        }

        /// <summary>
        /// Passing null to SetPropertyBlock clears the overrides, so the renderer goes back to its
        /// material's own values.
        /// </summary>
        public void RemoveRenderer(Renderer renderer)
        {
            this._renderers.Remove(renderer);
            renderer.SetPropertyBlock(null);
        }

        public void RemoveRenderers(IEnumerable<Renderer> renderers)
        {
            foreach (Renderer renderer in renderers)
            {
                this.RemoveRenderer(renderer);
            }
        }

        public void RemoveRenderersInTransform(Transform root)
        {
            this.RemoveRenderers(root.GetComponentsInChildren<Renderer>(true));
        }

        private void UpdateRenderers()
        {
            for (int i = 0; i < this._renderers.Count; i++)
            {
                this._renderers[i].SetPropertyBlock(this._properties);
            }
        }
    }
}
