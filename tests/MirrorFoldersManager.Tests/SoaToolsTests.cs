/*
 * Tests the SerializationTools and ServiceDictionary helpers on a two-element
 * RootFolderSetCollection whose first set has both flags set and whose second keeps its defaults.
 * AssertEqual compares sets by ToString, IsActive and MoveInsteadOfCopy, the values a round trip
 * must keep. Files go into a temporary folder removed in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using Polenter.SoaTools;
using Polenter.TwinFolders;
using Xunit;

namespace Polenter.Tests
{
    public class SoaToolsTests : IDisposable
    {
        private readonly string temp = FormTools.NewTempFolder();

        public void Dispose()
        {
            Directory.Delete(temp, true);
        }

        private static RootFolderSetCollection NewCollection()
        {
            return new RootFolderSetCollection
            {
                new RootFolderSet("a1", "a2", true) { MoveInsteadOfCopy = true },
                new RootFolderSet("b1", "b2")
            };
        }

        private static void AssertEqual(RootFolderSetCollection expected, RootFolderSetCollection actual)
        {
            Assert.Equal(expected.Count, actual.Count);
            for (int i = 0; i < expected.Count; i++)
            {
                Assert.Equal(expected[i].ToString(), actual[i].ToString());
                Assert.Equal(expected[i].IsActive, actual[i].IsActive);
                Assert.Equal(expected[i].MoveInsteadOfCopy, actual[i].MoveInsteadOfCopy);
            }
        }

        [Fact]
        public void SavedCollectionLoadsBackFromNewFolder()
        {
            // The folders in this path do not exist, so Save must create them before writing.
            string filename = Path.Combine(temp, "not", "there", "sets.bin");
            RootFolderSetCollection sets = NewCollection();
            SerializationTools.Save(sets, filename);

            AssertEqual(sets, SerializationTools.Load<RootFolderSetCollection>(filename));
            // Load also takes an assembly full name; with RootFolderSet's assembly it gives the
            // same collection.
            AssertEqual(sets, SerializationTools.Load<RootFolderSetCollection>(filename, typeof(RootFolderSet).Assembly.FullName));

            // a file that holds other data is refused before its objects are made
            SerializationTools.Save(new StringBuilder("other data"), filename);
            Assert.Throws<SerializationException>(() => SerializationTools.Load<RootFolderSetCollection>(filename));
            Assert.Throws<SerializationException>(() => SerializationTools.Load<RootFolderSetCollection>(filename, typeof(RootFolderSet).Assembly.FullName));
        }

        [Fact]
        public void MissingFileLoadsDefaultAndNullIsNotSaved()
        {
            // A missing file gives null rather than an exception, which MainForm relies on at a
            // first start.
            Assert.Null(SerializationTools.Load<RootFolderSetCollection>(Path.Combine(temp, "missing.bin")));
            // Null data is refused, and the exception names the parameter data.
            ArgumentNullException ex = Assert.Throws<ArgumentNullException>(() => SerializationTools.Save(null, Path.Combine(temp, "null.bin")));
            Assert.Equal("data", ex.ParamName);
        }

        [Fact]
        public void CloneIsEqualAndSeparate()
        {
            RootFolderSetCollection sets = NewCollection();
            RootFolderSetCollection clone = SerializationTools.Clone(sets);

            AssertEqual(sets, clone);
            // The clone holds new RootFolderSet objects, so a change to one collection leaves the
            // other as it was.
            Assert.NotSame(sets[0], clone[0]);
        }

        [Fact]
        public void ServiceDictionaryGivesBackItsServices()
        {
            ServiceDictionary services = new ServiceDictionary();
            IList<int> list = new List<int>();
            services.AddService<IList<int>>(list);
            // Though passed as object, the string is expected to be found under string.
            services.AddService((object)"text");

            Assert.Same(list, services.GetService<IList<int>>());
            Assert.Equal("text", services.GetService<string>());
            KeyNotFoundException ex = Assert.Throws<KeyNotFoundException>(() => services.GetService<Uri>());
            // An unregistered type throws KeyNotFoundException whose message names that type.
            Assert.Contains("System.Uri", ex.Message);
        }
    }
}
