/*
 * Holds search results split by runtime type: each Type maps to its models in Groups and to a
 * count in Counts. Both dictionaries start empty.
 */
using System;
using System.Collections.Generic;
using Selbevio.Data.Models;

namespace Selbevio.Data
{
	public class SplitSearchResult
	{
		public SplitSearchResult ()
		{
			Groups = new Dictionary<Type, ListModel<ObjectModel>> ();
			Counts = new Dictionary<Type, long> ();
		}

		public IDictionary<Type, ListModel<ObjectModel>> Groups { get; private set; }
		public IDictionary<Type, long> Counts { get; private set; }
	}
}
