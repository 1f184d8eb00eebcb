/*
 * A serializable collection of folder-path pairs whose second constructor wraps the given list
 * instead of copying it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;

namespace Polenter.TwinFolders
{
	[Serializable]
	public class RootFolderSetCollection : Collection<RootFolderSet>
	{
		public RootFolderSetCollection()
		{}

		public RootFolderSetCollection(IList<RootFolderSet> list)
			: base(list)
		{}
	}
}
