/*
 * Acts as the central registry of entities. Models are registered and unregistered by object or by
 * id, and lookups return models, views or model-view-presenter facades by id. The Get methods
 * return the match directly, while the Try methods report success through a bool plus an out
 * parameter. A persistence service and a settable storage handle saving and loading, and GetNextId
 * hands out ids.
 */
using ParkingMania2.Economy.Core;
using ParkingMania2.Economy.Persistance;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Views;
using System;
using System.Collections.Generic;

namespace ParkingMania2.Economy {

    public interface IEntityContainer {

        event Action<IEntity> Registered;
        event Action<IEntity> Unregistered;

        #region Queries
        IPersistanceService PersistanceService { get; }

        T GetModelById<T>(string id) where T : IEntity;
        T GetViewById<T>(string id) where T : IView;

        IEnumerable<T> GetViews<T>() where T : IView;

        IMVPObjectFacade GetEntityById(string id);
        IEntity GetOrLoadEntity(string entityId);

        bool TryGetModelById<T>(string id, out T result) where T : IEntity;
        bool TryGetViewById<T>(string id, out T result) where T : IView;
        bool TryGetEntityById(string id, out IMVPObjectFacade result);

        bool RegisterModel(IEntity entity);
        void UnregisterModel(IEntity entity);
        void UnregisterModel(string entityId);

        /// <summary>
        /// Reports failures as a list of exceptions rather than a single result.
        /// </summary>
        List<Exception> SafeUnregisterAllModels();

        #endregion
        #region Persistance API
        void SaveAllEntities();

        IEntity LoadEntity(string entityId);
        void SaveEntity(IEntity entity);

        void SetPersistanceStorage(IPersistanceStorage storage);

        #endregion

        #region MVP
        /// <summary>
        /// Pairs a view and presenter with the model of the given id and returns that model as T.
        /// </summary>
        T GetAndSetById<T>(string modelId, IView view, IEntityPresenter presenter) where T : IEntity;
        void RemoveById<T>(string modelId, IView view, IEntityPresenter presenter) where T : IEntity;
        void DestroyAllViews(IEntity entity);
        #endregion

        string GetNextId();
    }

}
