/*
 * Checks the WelraVio diagram against its model. Committed elements and flows must get shapes and
 * connectors in order, side by side at default size, with decorators showing their properties.
 * Property edits and retargeting a flow must update the diagram. A model and its diagram, saved to
 * two files, must load back alike, and a hand-damaged diagram file must fail its load with one
 * message. Each test builds a fresh Fixture and reads shapes through ShapeOf and decorator text
 * through Text.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using SOLVETRO.WelraVio;
using Xunit;

namespace Tests.WelraVio
{
    public class DiagramTests
    {
        /// <summary>A board with its diagram, diagram rules on, then (in a second transaction, as the designer adds them) a part, start and stop events and two flows.</summary>
        private sealed class Fixture : IDisposable
        {
            /// <summary>
            /// Each fixture owns its store and disposes it, so no state passes between tests.
            /// </summary>
            public readonly Store Store = new Store(null, typeof(WelraVioDomainModel));
            public Board Board;
            public WelraVioDiagram Diagram;
            public Part Part;
            public StartEvent Start;
            public StopEvent Stop;
            public ElementReferencesTargetElement InFlow, OutFlow;

            public Fixture()
            {
                // The diagram comes back through the out parameter; ShapeOf later uses it to pick
                // the shapes that belong to it.
                this.Board = Setup.BoardWithDiagram(this.Store, out this.Diagram);
                Setup.Change(this.Store, delegate
                {
                    this.Part = new Part(this.Store) { Name = "Adder", PartType = "IAdder" };
                    this.Start = new StartEvent(this.Store);
                    this.Stop = new StopEvent(this.Store);
                    // This add order, part then start then stop, is the order in which the node
                    // shapes are laid out and listed.
                    this.Board.Element.Add(this.Part);
                    this.Board.Element.Add(this.Start);
                    this.Board.Element.Add(this.Stop);
                    // Connect returns an ElementLink, so the casts give typed access to the flow's
                    // properties.
                    this.InFlow = (ElementReferencesTargetElement)ElementReferencesTargetElementBuilder.Connect(this.Start, this.Part);
                    this.OutFlow = (ElementReferencesTargetElement)ElementReferencesTargetElementBuilder.Connect(this.Part, this.Stop);
                });
            }

            public T ShapeOf<T>(ModelElement element) where T : ShapeElement
            {
                // Presentations are filtered to shapes of type T on this diagram, and Single
                // throws when there is none or more than one.
                return PresentationViewsSubject.GetPresentation(element).OfType<T>().Single(s => s.Diagram == this.Diagram);
            }

            public void Dispose()
            {
                this.Store.Dispose();
            }
        }

        private static string Text(ShapeElement shape, string decoratorName)
        {
            // Looks the decorator up by name and reads the text its field would display for this
            // shape. The cast throws if the decorator's field is not a TextField.
            return ((TextField)ShapeElement.FindDecorator(shape.Decorators, decoratorName).Field).GetDisplayText(shape);
        }

        [Fact]
        public void Committing_elements_and_flows_gives_the_boards_diagram_their_shapes_and_connectors()
        {
            using (Fixture f = new Fixture())
            {
                PartShape part = f.ShapeOf<PartShape>(f.Part);
                StartEventShape start = f.ShapeOf<StartEventShape>(f.Start);
                StopEventShape stop = f.ShapeOf<StopEventShape>(f.Stop);
                FlowConnector inFlow = f.ShapeOf<FlowConnector>(f.InFlow);
                FlowConnector outFlow = f.ShapeOf<FlowConnector>(f.OutFlow);

                Assert.Same(f.Board, f.Diagram.ModelElement);
                // Nested child shapes follow creation order: the three nodes first, then the two
                // connectors.
                Assert.Equal(new ShapeElement[] { part, start, stop, inFlow, outFlow }, f.Diagram.NestedChildShapes.ToArray());
                Assert.Same(start, inFlow.FromShape);
                Assert.Same(part, inFlow.ToShape);
                Assert.Same(part, outFlow.FromShape);
                Assert.Same(stop, outFlow.ToShape);

                // Sized to their default size, side by side without overlapping.
                NodeShape[] nodes = { part, start, stop };
                foreach (NodeShape node in nodes)
                {
                    Assert.Equal(node.DefaultSize.Width, node.Size.Width);
                    Assert.Equal(node.DefaultSize.Height, node.Size.Height);
                }
                // The Right of one shape may equal the Left of the next, so touching shapes count
                // as not overlapping.
                Assert.True(part.AbsoluteBounds.Right <= start.AbsoluteBounds.Left && start.AbsoluteBounds.Right <= stop.AbsoluteBounds.Left);

                // The decorators show the properties the decorator maps bind them to.
                Assert.Equal("Adder", Text(part, "NameDecorator"));
                Assert.Equal("IAdder", Text(part, "PartTypeDecorator"));
                // The in flow's InputName was never set, so its decorator shows the default,
                // Process.
                Assert.Equal("Process", Text(inFlow, "InputNameDecorator"));
            }
        }

        [Fact]
        public void Changing_a_parts_or_flows_names_or_type_updates_the_decorators_of_its_shape()
        {
            using (Fixture f = new Fixture())
            {
                // All five edits are made in one change, and the decorators are read only
                // afterwards.
                Setup.Change(f.Store, delegate
                {
                    f.Part.Name = "Slicer";
                    f.Part.PartType = "ISlicer";
                    f.InFlow.InputName = "Add";
                    f.InFlow.OutputName = "Sum";
                    f.InFlow.Type = "int";
                });
                FlowConnector connector = f.ShapeOf<FlowConnector>(f.InFlow);
                Assert.Equal(new[] { "Add", "Sum", "int" }, new[] { Text(connector, "InputNameDecorator"), Text(connector, "OutputNameDecorator"), Text(connector, "TypeDecorator") });
                // The out flow keeps its default, so the edit reached only the connector of the
                // flow that changed.
                Assert.Equal("Process", Text(f.ShapeOf<FlowConnector>(f.OutFlow), "InputNameDecorator"));
                PartShape part = f.ShapeOf<PartShape>(f.Part);
                Assert.Equal(new[] { "Slicer", "ISlicer" }, new[] { Text(part, "NameDecorator"), Text(part, "PartTypeDecorator") });
            }
        }

        [Fact]
        public void Moving_a_flows_target_joins_its_connector_to_the_new_end_shape()
        {
            using (Fixture f = new Fixture())
            {
                Part other = null;
                Setup.Change(f.Store, delegate
                {
                    other = new Part(f.Store) { Name = "Multiplier" };
                    f.Board.Element.Add(other);
                    // The existing link's target role is reassigned rather than the link being
                    // recreated, so ShapeOf still finds the same flow's connector.
                    DomainRoleInfo.SetRolePlayer(f.OutFlow, ElementReferencesTargetElement.TargetElementDomainRoleId, other);
                });
                FlowConnector connector = f.ShapeOf<FlowConnector>(f.OutFlow);
                Assert.Same(f.ShapeOf<PartShape>(f.Part), connector.FromShape);
                Assert.Same(f.ShapeOf<PartShape>(other), connector.ToShape);
            }
        }

        [Fact]
        public void A_diagram_saved_beside_its_model_loads_back_with_the_same_shapes_bounds_and_connectors_and_a_bad_connector_end_is_reported()
        {
            string modelFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".welravio");
            // The diagram file sits beside the model, named as the model plus .diagram; the Guid
            // in N format keeps the name unique.
            string diagramFile = modelFile + ".diagram";
            try
            {
                string[] saved;
                using (Fixture f = new Fixture())
                {
                    // Non-default bounds (left 4.25, top 3, width 2, height 1.5) let the round
                    // trip show that bounds are stored, fractions included.
                    Setup.Change(f.Store, delegate { f.ShapeOf<PartShape>(f.Part).AbsoluteBounds = new RectangleD(4.25, 3, 2, 1.5); });
                    SerializationResult result = new SerializationResult();
                    WelraVioSerializationHelper.Instance.SaveModel(result, f.Board, modelFile);
                    WelraVioSerializationHelper.Instance.SaveDiagram(result, f.Diagram, diagramFile);
                    Assert.False(result.Failed);
                    saved = Describe(f.Diagram);
                }
                using (Store store = new Store(null, typeof(WelraVioDomainModel)))
                {
                    SerializationResult result = new SerializationResult();
                    Board board = WelraVioSerializationHelper.Instance.LoadModel(result, store.DefaultPartition, modelFile);
                    // The diagram is loaded after its model and is given the board it must
                    // present.
                    WelraVioDiagram diagram = WelraVioSerializationHelper.Instance.LoadDiagram(result, store.DefaultPartition, diagramFile, board);
                    // An empty result means no message at all, not merely no error.
                    Assert.Empty(result);
                    Assert.Same(board, diagram.ModelElement);
                    // Describe includes Ids and the Ids of connector ends, so equal arrays mean
                    // the shapes, their subjects, their bounds and their ends all survived.
                    Assert.Equal(saved, Describe(diagram));
                    Assert.Equal("Adder", Text(diagram.NestedChildShapes.OfType<PartShape>().Single(), "NameDecorator"));
                }

                // A connector end that is no shape reference is reported, and the load fails.
                File.WriteAllText(diagramFile, File.ReadAllText(diagramFile).Replace("startEventShapeMoniker", "bogus"));
                using (Store store = new Store(null, typeof(WelraVioDomainModel)))
                {
                    SerializationResult result = new SerializationResult();
                    Board board = WelraVioSerializationHelper.Instance.LoadModel(result, store.DefaultPartition, modelFile);
                    WelraVioSerializationHelper.Instance.LoadDiagram(result, store.DefaultPartition, diagramFile, board);
                    Assert.True(result.Failed);
                    // Assert.Single also asserts that the load produced exactly one message.
                    Assert.Equal("UnexpectedXmlElement", Assert.Single(result).Code);
                }
            }
            finally
            {
                // This runs even when an assertion fails, and File.Delete does not throw for a
                // missing file.
                File.Delete(modelFile);
                File.Delete(diagramFile);
            }
        }

        /// <summary>Each shape of the diagram: kind, Id, the element it presents, bounds, and for a connector its two end shapes.</summary>
        private static string[] Describe(Diagram diagram)
        {
            return diagram.NestedChildShapes.Select(shape =>
            {
                BinaryLinkShape connector = shape as BinaryLinkShape;
                RectangleD b = shape.AbsoluteBounds;
                // A node gives, for example, 'PartShape <shape id> <part id> 4.25 3 2 1.5 ' with a
                // trailing space, because the last joined value is empty.
                return string.Join(" ", shape.GetType().Name, shape.Id, shape.ModelElement.Id, b.Left, b.Top, b.Width, b.Height,
                    connector != null ? connector.FromShape.Id + " " + connector.ToShape.Id : "");
            }).ToArray();
        }
    }
}
