/*
 * Holds a pair of folder paths, with flags for whether the pair is active and whether moving
 * replaces copying; the class is marked serializable.
 */
using System;

namespace Polenter.TwinFolders
{
	[Serializable]
	public class RootFolderSet
	{
		private string _folder1;
		private string _folder2;

		public RootFolderSet()
		{

		}

		public RootFolderSet( string folder1, string folder2)
		{
			Folder1 = folder1;
			Folder2 = folder2;
		}

		public RootFolderSet( string folder1, string folder2, bool isActive)
		{
			Folder1 = folder1;
			Folder2 = folder2;
			IsActive = isActive;
		}

		public string Folder1
		{
			get
			{
				// A null field, including one set to null, is replaced by an empty string on read,
				// so callers never receive null; Folder2 works the same way.
				if (_folder1 == null) { _folder1 = string.Empty; }
				return _folder1;
			}
			set
			{
				_folder1 = value; 
			}
		}

		public string Folder2
		{
			get
			{
				if (_folder2 == null) { _folder2 = string.Empty; }
				return _folder2;
			}
			set
			{
				_folder2 = value;
			}
		}

		public bool IsActive { get; set; }

		public bool MoveInsteadOfCopy { get; set; }

		public override string ToString()
		{
			return string.Format("Folder1: {0}; Folder2: {1}", Folder1, Folder2);
		}
	}
}
