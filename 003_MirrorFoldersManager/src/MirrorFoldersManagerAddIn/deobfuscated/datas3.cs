using System.Collections.Generic;

namespace Polenter.TwinFolders.Services
{
	public interface IAllRootFolderSetProvider
	{
		// Methods
		IList<RootFolderSet> GetAllMirrors();
	}
}
