/*
 * Checks WelraVio model files. A committed board saved and loaded into a new store must give the
 * same elements, Ids, properties and flows. Each kind of mistake in a hand-written file must
 * produce its own error message. Describe turns each element or link into a line of type, Id and
 * fields, and DescribeStore sorts those lines by Id so two stores compare as arrays. Load writes
 * the XML to a temporary file for WelraVioSerializationHelper to read.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using SOLVETRO.WelraVio;
using Xunit;

namespace Tests.WelraVio
{
    public class SerializationTests
    {
        /// <summary>
        /// Fields are appended with a leading '|' that comes from the empty first join value, for
        /// example 'Part &lt;id&gt;|Adder|Adder'. Links show their ends by Id.
        /// </summary>
        private static string Describe(ModelElement e)
        {
            string s = e.GetType().Name + " " + e.Id;
            Board board = e as Board;
            Part part = e as Part;
            BoardHasElements has = e as BoardHasElements;
            ElementReferencesTargetElement flow = e as ElementReferencesTargetElement;
            if (board != null) s += string.Join("|", "", board.Name, board.Implements, board.Usings);
            if (part != null) s += string.Join("|", "", part.Name, part.PartType);
            if (has != null) s += string.Join("|", "", has.Board.Id, has.Element.Id);
            if (flow != null) s += string.Join("|", "", flow.SourceElement.Id, flow.TargetElement.Id, flow.Type, flow.InputName, flow.OutputName);
            return s;
        }

        private static string[] DescribeStore(Store store)
        {
            // Sorting from the first space orders lines by Id and fields rather than by type name,
            // so the order depends neither on type nor on the directory's order.
            return store.ElementDirectory.AllElements.Select(Describe).OrderBy(s => s.Substring(s.IndexOf(' '))).ToArray();
        }

        private static Board Load(Store store, string xml, SerializationResult result)
        {
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, xml);
                return WelraVioSerializationHelper.Instance.LoadModel(result, store.DefaultPartition, file);
            }
            finally
            {
                // The file is removed even when loading throws.
                File.Delete(file);
            }
        }

        [Fact]
        public void A_board_saved_and_loaded_into_a_new_store_has_the_same_elements_properties_ids_and_flows()
        {
            string file = Path.GetTempFileName();
            try
            {
                string[] expected;
                using (Store store = new Store(null, typeof(WelraVioDomainModel)))
                {
                    Board board;
                    using (Transaction t = store.TransactionManager.BeginTransaction("Build"))
                    {
                        board = new Board(store) { Name = "Calculator", Implements = "ICalculator", Usings = "System" };
                        Part adder = new Part(store) { Name = "Adder", PartType = "Adder" };
                        Part formatter = new Part(store) { Name = "Formatter", PartType = "Formatter" };
                        StartEvent start = new StartEvent(store);
                        StopEvent stop = new StopEvent(store);
                        board.Element.Add(start);
                        board.Element.Add(adder);
                        board.Element.Add(formatter);
                        board.Element.Add(stop);
                        var flow = (ElementReferencesTargetElement)ElementReferencesTargetElementBuilder.Connect(start, adder);
                        flow.Type = "int";
                        flow.InputName = "Add";
                        flow.OutputName = "Sum";
                        ElementReferencesTargetElementBuilder.Connect(adder, formatter);
                        ElementReferencesTargetElementBuilder.Connect(formatter, stop);
                        t.Commit();
                    }
                    // These lines are taken before the store is disposed, and the Ids in them must
                    // come back from the file.
                    expected = DescribeStore(store);
                    SerializationResult saved = new SerializationResult();
                    WelraVioSerializationHelper.Instance.SaveModel(saved, board, file);
                    Assert.False(saved.Failed);
                    Assert.Empty(saved);
                }
                // 12 is the board, four elements, four embedding links and three flows.
                Assert.Equal(12, expected.Length);
                Assert.Contains(expected, s => s.EndsWith("|int|Add|Sum"));
                // Only the first flow was given values; the other two keep the defaults.
                Assert.Contains(expected, s => s.EndsWith("|(string)|Process|Result"));

                using (Store store = new Store(null, typeof(WelraVioDomainModel)))
                {
                    SerializationResult loaded = new SerializationResult();
                    Board board = WelraVioSerializationHelper.Instance.LoadModel(loaded, store.DefaultPartition, file);
                    Assert.False(loaded.Failed);
                    Assert.Empty(loaded);
                    Assert.Equal("Calculator", board.Name);
                    // Equal lines mean the load kept each Id, property and role player.
                    Assert.Equal(expected, DescribeStore(store));
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        private const string PartId = "a1b2c3d4-0002-4000-8000-000000000002";
        /// <summary>
        /// {0} is filled with the flow's target content, and the flow sits under the start event's
        /// targetElement.
        /// </summary>
        private const string Flow = "<elementReferencesTargetElement Id='f0e1d2c3-0001-4000-8000-0000000000f1' type='int'>{0}</elementReferencesTargetElement>";

        /// <summary>
        /// Each row gives the extra XML inside the board, the flow's target content, the part's Id,
        /// the expected message code, whether the load fails and how many flows remain. An unknown
        /// element is reported, its content is not added to the board, and the flow still resolves.
        /// An Id that is not a Guid fails the whole load. An empty target, a moniker without an Id,
        /// or a moniker naming no element each drop only the flow.
        /// </summary>
        [Theory]
        [InlineData("<unknown><part Id='a1b2c3d4-0009-4000-8000-000000000009' /></unknown>", "<partMoniker Id='" + PartId + "' />", PartId, "UnexpectedXmlElement", false, 1)]
        [InlineData("", "<partMoniker Id='" + PartId + "' />", "not-a-guid", "InvalidPropertyValue", true, 0)]
        [InlineData("", "", PartId, "DanglingRelationship", false, 0)]
        [InlineData("", "<partMoniker />", PartId, "MissingMoniker", false, 0)]
        [InlineData("", "<partMoniker Id='a1b2c3d4-0009-4000-8000-000000000009' />", PartId, "UnresolvedMoniker", false, 0)]
        public void Mistakes_in_a_file_are_reported_and_the_rest_is_read_unless_the_load_failed(string extra, string target, string partId, string code, bool failed, int flows)
        {
            string xml = "<board Id='6f1d2a47-0b3c-4e8e-9a51-1c2d3e4f5a60' name='Calculator'>" + extra + "<element>"
                + "<boardHasElements Id='0c9e4a11-5d2b-4f3a-8e71-2b3c4d5e6f01'><startEvent Id='a1b2c3d4-0001-4000-8000-000000000001'>"
                + "<targetElement>" + string.Format(Flow, target) + "</targetElement></startEvent></boardHasElements>"
                + "<boardHasElements Id='0c9e4a11-5d2b-4f3a-8e71-2b3c4d5e6f02'><part Id='" + partId + "' name='Adder' /></boardHasElements>"
                + "</element></board>";
            using (Store store = new Store(null, typeof(WelraVioDomainModel)))
            {
                SerializationResult result = new SerializationResult();
                Board board = Load(store, xml, result);

                SerializationMessage message = Assert.Single(result, m => m.Code == code);
                Assert.Equal(SerializationMessageKind.Error, message.Kind);
                Assert.True(message.Line == 1 && message.Column > 1);
                Assert.Equal(failed, result.Failed);
                // A failed load returns no board and leaves the store empty.
                if (failed)
                {
                    Assert.Null(board);
                    Assert.Empty(store.ElementDirectory.AllElements);
                    return;
                }
                // Otherwise both the start event and the part are read, in file order.
                Assert.Equal(new[] { "StartEvent", "Part" }, board.Element.Select(e => e.GetType().Name).ToArray());
                Assert.Equal("Adder", ((Part)board.Element[1]).Name);
                Assert.Equal(flows, store.ElementDirectory.AllElements.OfType<ElementReferencesTargetElement>().Count());
                // The store's flow count and start's targets agree, so a dropped flow leaves no
                // link in the store.
                Assert.Equal(flows, board.Element[0].TargetElement.Count);
            }
        }
    }
}
