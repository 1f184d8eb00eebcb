/*
 * Interface whose single method returns a list of RootFolderSet objects.
 */
using System.Collections.Generic;

namespace Polenter.TwinFolders.Services
{
	public interface IAllRootFolderSetProvider
	{
		IList<RootFolderSet> GetAllMirrors();
	}
}
