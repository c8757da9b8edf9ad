using System;
using Engine.MultiThreading.Common;
using Engine.MultiThreading.Storage;

namespace Engine.MultiThreading.Abstract
{
	/// <summary>
	/// This class responsible for creating, loading and saving state of EntityObject.
	/// </summary>
	public abstract class StateEntityTemplate<T> : StateEntity
	{
		#region Fields
		/// <summary>
		/// A weak reference does not keep the entity object alive, so the state object cannot
		/// prevent its collection.
		/// </summary>
		private WeakReference weakReferenceToEntityObject;
		private StorageEntity storageEntity;
		#endregion Fields

		#region Abstract Methods

		internal abstract void CreateNewState();
		
		/// <summary>
		/// Exports and saves the current state of an Entity Object 
		/// to an associated persistent store.
		/// </summary>
		
		// IMPORTANT NOTE! If you change the signature of this method,
		// This will effect saving session state.
		public abstract void Save();
		
		/// <summary>
		/// Retrieves and loads the current state of an Entity Object 
		/// from an associated persistent store.
		/// </summary>
		internal abstract void Load();

		/// <summary>
		/// Restores state from a string, the counterpart of the parameterless Load, which reads
		/// from the persistent store.
		/// </summary>
		protected abstract void Load(string state);
		#endregion Abstract Methods

		#region Internal Properties

		internal T EntityObject
		{
			get
			{
				// Once the entity object has been collected, this reads as default(T).
				object entityObject = weakReferenceToEntityObject.Target;
				return entityObject == null ? default(T) : (T)entityObject;
			}
			set
			{
				weakReferenceToEntityObject.Target = value;
			}
		}

		internal StorageEntity StorageEntity
		{
			get
			{
				return storageEntity;
			}
		}
		#endregion Internal Properties

		#region Constructors
		/// <summary>
		/// The constructor is internal, so only this assembly can create derived state entities.
		/// </summary>
		internal StateEntityTemplate(T enitityObject)
		{
			weakReferenceToEntityObject = new WeakReference(enitityObject);
			storageEntity = new StorageEntity();
		}
		#endregion Constructors
	}

}
