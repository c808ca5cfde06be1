using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Core;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Persistance;
using ParkingMania2.Economy.Persistance.Prefs;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.LocalizationSystem;
using UnityEngine;

namespace ParkingMania2.Economy
{
    /// <summary>
    /// Container for all entities (models) that are needed for game
    /// </summary>
    public class EntityContainer : IEntityContainer
    {
        /// <summary>
        /// Created lazily on first access and exposed only through the interface.
        /// </summary>
        private static IEntityContainer _instance = null;

        /// <summary>
        /// Keyed by entity id; each facade holds the model together with its presenters and views.
        /// </summary>
        private Dictionary<string, IMVPObjectFacade> _entities;

        private EntityContainer()
            : this(new Dictionary<string, IMVPObjectFacade>())
        {
        }

        private EntityContainer(Dictionary<string, IMVPObjectFacade> entities)
        {
            _entities = entities;
        }

        /// <summary>
        /// Invokes after entity registered
        /// </summary>
        public event Action<IEntity> Registered;

        /// <summary>
        /// Invokes after entity unregistered
        /// </summary>
        public event Action<IEntity> Unregistered;

        /// <summary>
        /// Service that controlls loading and saving entities
        /// </summary>
        public IPersistanceService PersistanceService { get; set; }

        /// <summary>
        /// Returns singleton instance of entity container
        /// </summary>
        public static IEntityContainer Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new EntityContainer();

                return _instance;
            }
        }

        /// <summary>
        /// returns true if entity container has the entity with specified id, otherwise false
        /// </summary>
        public bool HasEntity(string id)
        {
            return _entities.ContainsKey(id);
        }

        /// <summary>
        /// returns all views of specified type
        /// </summary>
        public IEnumerable<T> GetViews<T>() where T : IView
        {
            // Returns a new list merged from every entity; order follows dictionary enumeration.
            var result = new List<T>();
            foreach (var statics in _entities)
                result.AddRange(statics.Value.GetViews<T>());

            return result;
        }

        /// <summary>
        /// Returns model by specified id, returns null if entity doesnt exist
        /// </summary>
        public T GetModelById<T>(string id) where T : IEntity
        {
            IMVPObjectFacade staticsEntity;
            T result = default(T);
            // Yields default (null for reference types) when the id is empty or unknown, the model
            // is null, or the model is not a T.
            if (TryGetEntityById(id, out staticsEntity))
                if (staticsEntity.Model != null)
                    if (staticsEntity.Model is T)
                        result = (T)staticsEntity.Model;

            return result;
        }

        /// <summary>
        /// Returns view by specified id, returns null if entity doesnt exist
        /// </summary>
        public T GetViewById<T>(string id) where T : IView
        {
            IMVPObjectFacade staticsEntity;
            T result = default(T);
            if (TryGetEntityById(id, out staticsEntity))
                result = staticsEntity.GetView<T>();

            return result;
        }

        /// <summary>
        /// Returns MVPEntityStatic by specified id, returns null if entity doesnt exist
        /// </summary>
        public IMVPObjectFacade GetEntityById(string id)
        {
            IMVPObjectFacade staticsEntity;
            TryGetEntityById(id, out staticsEntity);
            return staticsEntity;
        }

        /// <summary>
        /// Получить сущность по ИД из контейнера, если сущность не загружена производит попытку загрузки
        /// </summary>
        public IEntity GetOrLoadEntity(string entityId)
        {
            // Loads only ids not yet registered, and a successful load registers the entity. The
            // result is null if the load failed.
            if (!HasEntity(entityId))
                LoadEntity(entityId);

            return GetModelById<IEntity>(entityId);
        }

        /// <summary>
        /// Попытка получения модели из контейнера по ID
        /// </summary>
        public bool TryGetModelById<T>(string id, out T result) where T : IEntity
        {
            IMVPObjectFacade staticsEntity;
            result = default(T);
            if (TryGetEntityById(id, out staticsEntity))
            {
                if (staticsEntity.Model != null)
                {
                    if (staticsEntity.Model is T)
                    {
                        result = (T) staticsEntity.Model;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Попытка получения представления из контейнера по ID
        /// </summary>
        public bool TryGetViewById<T>(string id, out T result) where T : IView
        {
            IMVPObjectFacade staticsEntity;
            result = default(T);
            if (TryGetEntityById(id, out staticsEntity))
                result = staticsEntity.GetView<T>();

            // False when the entity or a view of type T is missing.
            return result != null;
        }

        public bool TryGetEntityById(string id, out IMVPObjectFacade result)
        {
            // Null or empty ids never match, which also keeps a null key away from the dictionary.
            if (string.IsNullOrEmpty(id))
            {
                result = null;
                return false;
            }

            return _entities.TryGetValue(id, out result);
        }

        /// <summary>
        /// Register model in container, provides save service with ability tocreate new files
        /// </summary>
        public bool RegisterModel(IEntity entity)
        {
            // An entity without an id receives a generated one before insertion.
            if (string.IsNullOrEmpty(entity.Id))
                entity.SetId(GetNextId());

            // A new id creates a facade, raises Registered and returns true. A known id only swaps
            // the model, keeping existing views, raising no event and returning false.
            if (!_entities.ContainsKey(entity.Id))
            {
                _entities[entity.Id] = new MVPObjectFacade(entity);

                if (Registered != null)
                    Registered(entity);

                return true;
            }

            _entities[entity.Id].Model = entity;

            return false;
        }

        /// <summary>
        /// Unregister model from container, views associated with specified model will be destroyed
        /// </summary>
        public void UnregisterModel(IEntity entity)
        {
            UnregisterModel(entity.Id);
        }

        public void UnregisterModel(string entityId)
        {
            if (string.IsNullOrEmpty(entityId))
                return;

            if (_entities.ContainsKey(entityId))
            {
                // Raised before views are destroyed, so handlers still see the entity's views.
                if (Unregistered != null)
                    Unregistered(_entities[entityId].Model);

                // Iterates over a copy so destroying views does not depend on the facade's view
                // collection staying unchanged.
                foreach (var view in _entities[entityId].GetViews<IView>().ToList())
                    view.DestroyView();

                DeleteEntity(entityId);
                _entities.Remove(entityId);
            }
        }

        public List<Exception> SafeUnregisterAllModels()
        {
            List<Exception> result = new List<Exception>();
            // Keys are copied because each unregister removes from the dictionary.
            foreach (var keyValue in _entities.Keys.ToList())
                try
                {
                    UnregisterModel(keyValue);
                }
                catch (Exception e)
                {
                    // A failing entity is still removed, so the container ends empty and errors
                    // are returned instead of thrown.
                    result.Add(e);
                    DeleteEntity(keyValue);
                    _entities.Remove(keyValue);
                }
            return result;
        }

        /// <summary>
        /// Saves all registered entities
        /// Метод больше не рекомендуется к использованию, просьба использовать WorldContainer.SavePlayerState.
        /// </summary>
        [Obsolete("Method SaveAllEntities is depricated, use WorldContainer.SavePlayerState instead.")]
        public void SaveAllEntities()
        {
            var start = Time.realtimeSinceStartup;
            TorralioLogger.Log("Saving all entities : Start");

            var saver = JsonSerializer.Saver;

            saver.Reset();
            saver.AddEntity(PlayerManager.Instance.Player);
            // The do-while saves Current before the first MoveNext, so the player is saved first.
            do
            {
                SaveEntity(saver.Current);
            } while (saver.MoveNext());

            saver.IsFlushed = true;
            PersistanceService.PersistanceStorage.SaveAll();
            TorralioLogger.LogFormat("Saving all entities : Done. {0} milliseconds.", 1000f * (Time.realtimeSinceStartup - start));
        }

        /// <summary>
        /// Load specified entity from persistance service, entity will be registered in entity container
        /// </summary>
        public IEntity LoadEntity(string entityId)
        {
            IEntity result = null;
            if (PersistanceService != null)
            {
                // Reset before loading so the check below sees only this load's result, and reset
                // after so later loads start clean.
                JsonSerializer.WarnOrFailed = FullSerializer.fsResult.Success;
                if (PersistanceService.TryLoad(entityId, out result))
                    RegisterModel(result);
                else if (!JsonSerializer.WarnOrFailed.Failed && JsonSerializer.WarnOrFailed.HasWarnings)
                    TorralioLogger.Warn("Entity " + entityId + " not loaded, warnings:" + Environment.NewLine + JsonSerializer.WarnOrFailed.FormattedWarningMessages);
                else
                    TorralioLogger.Warn("Entity " + entityId + " not found, stackTrace:" + Environment.NewLine + StackTraceUtility.ExtractStackTrace());
                JsonSerializer.WarnOrFailed = FullSerializer.fsResult.Success;
            }

            return result;
        }

        /// <summary>
        /// Save specified entity
        /// </summary>
        public void SaveEntity(IEntity entity)
        {
            if (PersistanceService != null)
                PersistanceService.Save(entity);
        }

        /// <summary>
        /// Delete specified entity
        /// </summary>
        public void DeleteEntity(IEntity entity)
        {
            DeleteEntity(entity.Id);
        }

        /// <summary>
        /// Delete entity with specified id
        /// </summary>
        public void DeleteEntity(string entityId)
        {
        }

        /// <summary>
        /// Set persistance storage (memory storage, file storage),
        /// will create persistance service
        /// </summary>
        public void SetPersistanceStorage(IPersistanceStorage storage)
        {
            PersistanceService = new PersistanceService(storage);
        }

        /// <summary>
        /// Метод ищет модель по ID. Если модель не найдена или не имеет нужного типа, то будет возвращено значение по умолчанию.
        /// Если модель найдена, к ней будут добавлены презентер и представление.
        /// </summary>
        /// <typeparam name="T">Тип модели</typeparam>
        /// <param name="modelId">ID модели, к которой будет добавлено представление</param>
        /// <param name="view">Добавляемое представление</param>
        /// <param name="presenter">Активный презентер</param>
        /// <returns>Возвращает результирующую модель</returns>
        public T GetAndSetById<T>(string modelId, IView view, IEntityPresenter presenter) where T : IEntity
        {
            IMVPObjectFacade staticsEntity;
            T result = default(T);
            // The view and presenter are attached only when the model is a T; otherwise nothing is
            // added.
            if (TryGetEntityById(modelId, out staticsEntity))
                if (staticsEntity.Model is T)
                {
                    result = (T)staticsEntity.Model;
                    staticsEntity.Add(presenter, view);
                }

            return result;
        }

        /// <summary>
        /// Метод снимает представление с модели
        /// </summary>
        /// <typeparam name="T">Тип модели</typeparam>
        /// <param name="modelId">ID модели, с которой будет снято представление</param>
        /// <param name="view">Снимаемое представление</param>
        /// <param name="presenter">Снимаемый презентер</param>
        public void RemoveById<T>(string modelId, IView view, IEntityPresenter presenter) where T : IEntity
        {
            IMVPObjectFacade staticsEntity;
            if (TryGetEntityById(modelId, out staticsEntity))
                if (staticsEntity.Model is T)
                    staticsEntity.Remove(presenter, view);
        }

        /// <summary>
        /// Метод уничтожает все представления, связанные с сущностью
        /// </summary>
        /// <param name="entity">Обязывает передать сущность, для получения ID</param>
        public void DestroyAllViews(IEntity entity)
        {
            IMVPObjectFacade staticsEntity;
            if (TryGetEntityById(entity.Id, out staticsEntity))
            {
                var views = staticsEntity.GetViews<IView>().ToList();
                // Views are destroyed last to first, and the facade is then replaced, dropping all
                // presenters. The entity stays registered and no event is raised.
                for (int i = views.Count - 1; i >= 0; i--)
                    views[i].DestroyView();

                _entities[entity.Id] = new MVPObjectFacade(entity);
            }
        }

        /// <summary>
        /// Generate next id for registered model
        /// </summary>
        public string GetNextId()
        {
            // A 16-byte GUID encodes to a 24-character Base64 string that may contain '+' and '/'.
            var guid = Guid.NewGuid();
            return Convert.ToBase64String(guid.ToByteArray());
        }
    }
}
