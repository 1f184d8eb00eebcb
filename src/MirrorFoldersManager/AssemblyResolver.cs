using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Polenter.TwinFolders{
	/// <summary>
	/// Tries to resolve unresolved assemblies while deserialization
	/// </summary>
	internal class AssemblyResolver{
		/// <summary>
		/// Static, so the directory is looked up once and shared by all instances.
		/// </summary>
		private static string _executingDirectory;

		/// <summary>
		/// Tries to resolve unresolved assemblies while deserialization
		/// </summary>
		/// <param name="assemblyFullQualifiedName"></param>
		/// <returns></returns>
		public Assembly Resolve(string assemblyFullQualifiedName){
			// assemblyFullQualifiedName is something like that
			//
			// "Polenter.SoaTools.Winforms.IconExtractor,
			// Polenter.SoaTools.Winforms, Version=1.2.0.0,
			// Culture=neutral, PublicKeyToken=f2203f2f9d678a49"
			if (assemblyFullQualifiedName.Contains("SoaTools")){
				// Load SoaTools from TwinFolders directory
				return loadAssembly("Polenter.SoaTools.dll");
			}else if (assemblyFullQualifiedName.Contains("Interface")){
				// Load Interface from TwinFolders directory
				return loadAssembly("TwinFolders.Interface.dll");
			}
			// resolving will not succeed if null is returned
			return null;
		}

		/// <summary>
		///  Loads the assembly from the directory of this assembly
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
		private Assembly loadAssembly(string filename){
			string assemblyFullName = Path.Combine(getDirectoryOfThisAssembly(), filename);
			// LoadFrom throws if the file is missing, rather than returning null.
			return Assembly.LoadFrom(assemblyFullName);
		}

		/// <summary>
		/// Gets the directory of this assembly (MirrorFoldersManager.exe)
		/// </summary>
		/// <returns></returns>
		private static string getDirectoryOfThisAssembly(){
			if (_executingDirectory == null){
				string assemblyLocation = Assembly.GetExecutingAssembly().Location;
				_executingDirectory = Path.GetDirectoryName(assemblyLocation);
			}
			return _executingDirectory;
		}
	}
}
