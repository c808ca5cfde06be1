using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.UGUI;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ParkingMania2.Economy.Visualization
{
    /// <summary>
    /// Finds or makes the view of a model. A model's views are kept by the entity container; a
    /// view is known by the view interface it was made for (IView.FullInterfaceTypeName). A new
    /// view is a game object carrying the view class that implements that interface, bound to the
    /// model's id. It is instantiated from the prefab in Resources named after the view class, or,
    /// without one, made as a new game object with that class.
    /// </summary>
    public static class ViewFactory
    {
        private static readonly Dictionary<Type, Type> _viewTypes = new Dictionary<Type, Type>();

        /// <summary>
        /// The live view of type U made for the model, or null.
        /// </summary>
        public static U GetView<T, U>(T model) where T : IEntity where U : IView
        {
            if (model == null)
            {
                return default(U);
            }

            var entity = EntityContainer.Instance.GetEntityById(model.Id);
            if (entity == null)
            {
                return default(U);
            }

            var interfaceTypeName = typeof(U).FullName;
            return entity.GetViews<U>().FirstOrDefault(v => !v.IsViewDestroyed && v.FullInterfaceTypeName == interfaceTypeName);
        }

        /// <summary>
        /// Each call counts one more user of the returned view.
        /// </summary>
        public static U GetOrCreateView<T, U>(T model) where T : IEntity where U : IView
        {
            if (model == null)
            {
                return default(U);
            }

            var view = GetView<T, U>(model);
            if (view == null)
            {
                view = CreateView<T, U>(model);
            }

            if (view != null)
            {
                view.UsageCounter++;
            }

            return view;
        }

        public static IEnumerable<U> GetOrCreateViews<T, U>(IEnumerable<T> models) where T : IEntity where U : IView
        {
            return models.Select(GetOrCreateView<T, U>).Where(v => v != null).ToList();
        }

        private static U CreateView<T, U>(T model) where T : IEntity where U : IView
        {
            var viewType = GetViewType(typeof(U));
            if (viewType == null)
            {
                TorralioLogger.Warn("ViewFactory: no view class implements " + typeof(U).FullName);
                return default(U);
            }

            var prefab = Resources.Load(viewType.Name, viewType) as AbstractView;
            var view = prefab != null
                ? Object.Instantiate(prefab)
                : (AbstractView)new GameObject(viewType.Name).AddComponent(viewType);
            // A dialog is drawn on the canvas, where Android's back key finds it.
            if (view is AbstractDialogView)
            {
                view.transform.SetParent(UGUIRoot.Instance.transform, false);
            }
            view.FullInterfaceTypeName = typeof(U).FullName;
            view.SetId(model.Id, true);
            return (U)(IView)view;
        }

        /// <summary>
        /// The concrete view class for a view interface: the one named after the interface (IFooView
        /// and FooView), else the only class implementing it, else FooView for IAbstractFooView.
        /// </summary>
        private static Type GetViewType(Type interfaceType)
        {
            Type viewType;
            if (_viewTypes.TryGetValue(interfaceType, out viewType))
            {
                return viewType;
            }

            var candidates = typeof(AbstractView).Assembly.GetTypes()
                .Where(t => typeof(AbstractView).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters &&
                            interfaceType.IsAssignableFrom(t))
                .ToList();

            viewType = candidates.FirstOrDefault(t => string.Equals("I" + t.Name, interfaceType.Name, StringComparison.OrdinalIgnoreCase));
            if (viewType == null && candidates.Count == 1)
            {
                viewType = candidates[0];
            }

            // A base interface that several views share (IAbstractFooView) means its plain view, FooView.
            if (viewType == null)
            {
                viewType = candidates.FirstOrDefault(t => string.Equals("IAbstract" + t.Name, interfaceType.Name, StringComparison.OrdinalIgnoreCase));
            }

            _viewTypes[interfaceType] = viewType;
            return viewType;
        }
    }
}
