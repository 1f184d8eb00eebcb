/*
 * Copies, saves and loads object graphs with BinaryFormatter. Clone writes the source into a
 * memory stream and reads it back as a new graph. Saving to a file creates any missing directory
 * and then hands the stream to the stream overload. All the Load overloads lead to the stream
 * overload, which attaches a binder that resolves each serialized type name and rejects any type
 * outside an allowed set.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

namespace Polenter.SoaTools
{
    public static class SerializationTools
    {
        /// <summary>
        /// Serializes and Deserializes an object in order to get deep copy
        /// </summary>
        public static T Clone<T>(T source) where T:class
        {
            // The stream is only a buffer between Save and Load. The rewind is needed because
            // after Save the position is at the end, and Load would start reading there.
            using(var stream = new MemoryStream())
            {
                // Save the objekt
                Save(source,stream);

                // Reset the position
                stream.Seek(0,SeekOrigin.Begin);

                // load and return the new object
                return Load<T>(stream);
            }
            
        }
        public static void Save(object data, string filename)
        {
            // Validation
            if(data == null)
            {
                throw new ArgumentNullException("data");
            }
            if (string.IsNullOrEmpty(filename))
            {
                throw new ArgumentNullException("filename");
            }

            // Be sure the path exists
            var path = Path.GetDirectoryName(filename);
            // GetDirectoryName gives an empty string for a bare name such as "data.bin", so no
            // directory is created and the file lands in the current directory.
            if(!string.IsNullOrEmpty(path) && !Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            // Save it
            using(var stream = new FileStream(filename,FileMode.Create,FileAccess.Write))
            {
                // FileMode.Create replaces any existing file, so an old file's bytes are never
                // left after the new data.
                Save(data, stream);
            }

        }
        public static void Save(object data, Stream stream)
        {
            // Validation
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            // Save it
            var bf = new BinaryFormatter();
            bf.Serialize(stream, data);
        }
        public static T Load<T>(string filename)
        {
            return Load<T>(filename,null);
        }
        public static T Load<T>(string filename, string assemblyFullName)
        {
            // Validation
            if (!File.Exists(filename))
            {
                // A missing file is not an error here: it yields default(T), which is null for
                // reference types.
                return default(T);
            }

            // Load it
            using (var stream = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                return Load<T>(stream, assemblyFullName);
            }

        }
        public static T Load<T>(Stream stream)
        {
            return Load<T>(stream, null);
        }
        public static T Load<T>(Stream stream, string assemblyFullName)
        {
            var bf = new BinaryFormatter();

            // the binder lets only the types of T's data through, from a special assembly if one is given
            bf.Binder = new AllowCustomAssemblyDeserializationBinder(assemblyFullName, typeof(T).Assembly);
            // With the Simple style, assemblies are loaded by their simple name alone.
            bf.AssemblyFormat = FormatterAssemblyStyle.Simple;

            // The cast throws InvalidCastException when the root object in the stream is not a T.
            return (T)bf.Deserialize(stream);
        }
        #region
        private sealed class AllowCustomAssemblyDeserializationBinder : SerializationBinder
        {
            private readonly string _assemblyFullName;
            private readonly Assembly _dataAssembly;

            public AllowCustomAssemblyDeserializationBinder(string assemblyFullName, Assembly dataAssembly)
            {
                _assemblyFullName = assemblyFullName;
                _dataAssembly = dataAssembly;
            }
            public override Type BindToType(string assemblyName, string typeName)
            {
                var t = string.IsNullOrEmpty(_assemblyFullName) ? null : Type.GetType(String.Format("{0}, {1}", typeName, _assemblyFullName));
                if (t == null)
                {
                    t = Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));
                }
                // A type that cannot be resolved and one that is not allowed both end
                // deserialization with the same exception.
                if (t == null || !isAllowed(t))
                {
                    throw new SerializationException(String.Format("Type {0}, {1} is not allowed to be deserialized", typeName, assemblyName));
                }
                return t;
            }

            /// <summary>
            /// Types of the data's assembly and of the special one, plain values and the collections that hold them
            /// </summary>
            private bool isAllowed(Type type)
            {
                if (type.IsArray)
                {
                    // Arrays are judged by their element type, so int[][] recurses twice down to
                    // int.
                    return isAllowed(type.GetElementType());
                }
                // Every generic argument must be allowed. The generic type itself is then still
                // judged by its own assembly below.
                if (type.IsGenericType && !Array.TrueForAll(type.GetGenericArguments(), isAllowed))
                {
                    return false;
                }
                if (type.Assembly == typeof(object).Assembly)
                {
                    // From the core library, only primitives, string and System.Collections.*
                    // types pass. For example, List<int> passes, but DateTime and decimal are not
                    // primitive, so they are refused.
                    return type.IsPrimitive || type == typeof(string) || type.FullName.StartsWith("System.Collections.");
                }
                // Other types pass when they come from T's assembly, or when their simple name
                // matches the given assembly. Versions are not compared.
                return type.Assembly == _dataAssembly || (!string.IsNullOrEmpty(_assemblyFullName) && type.Assembly.GetName().Name == new AssemblyName(_assemblyFullName).Name);
            }
        }
        #endregion
    }
}
