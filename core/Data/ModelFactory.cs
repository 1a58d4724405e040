/*
 * Keeps one live instance per key. Register stores a weak reference, so the models can still be
 * collected, and GetInstance returns the instance while it is alive and of the requested type.
 */
using System;
using System.Collections.Generic;

namespace Selbevio.Data
{
	public static class ModelFactory
	{
		static readonly Dictionary<ObjectKey, WeakReference<ObjectModel>> models = new Dictionary<ObjectKey, WeakReference<ObjectModel>> ();

		public static T GetInstance<T> (ObjectKey key) where T : ObjectModel
		{
			ObjectModel model = null;
			if (key == null)
				return null;
			lock (models) {
				WeakReference<ObjectModel> reference;
				if (models.TryGetValue (key, out reference))
					reference.TryGetTarget (out model);
			}
			return model as T;
		}

		public static T Register<T> (T model) where T : ObjectModel
		{
			// A model with no key or the empty key isn't stored and comes back as given.
			if (model == null || model.ObjectKey == null || model.ObjectKey == ObjectKey.Empty)
				return model;
			lock (models)
				models [model.ObjectKey] = new WeakReference<ObjectModel> (model);
			return model;
		}
	}
}
