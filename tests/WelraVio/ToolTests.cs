/*
 * Exercises the designer's toolbox and diagram tools against in-memory stores of the domain model.
 * Toolbox items are built through the toolbox helper in a throwaway store whose transaction is
 * never committed, then checked for texts, filters and prototypes. Prototypes are merged onto a
 * board made by the shared setup helper, and the connection tool is driven through a diagram
 * view's active mouse action. Each test owns and disposes its stores, and board-and-diagram setup
 * comes first so that elements added afterwards get their shapes.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using SOLVETRO.WelraVio;
using Xunit;

namespace Tests.WelraVio
{
    public class ToolTests
    {
        /// <summary>
        /// Full id of the connection tool; it is fetched again before each drag because a drag uses
        /// up the tool's selection.
        /// </summary>
        private const string ConnectionId = "SOLVETRO.WelraVio.ConnectionToolboxItem";

        /// <summary>
        /// Looks texts up with the current UI culture, so the expected values follow whatever
        /// culture the tests run under.
        /// </summary>
        private static string Resource(string key)
        {
            return WelraVioDomainModel.SingletonResourceManager.GetString(key, CultureInfo.CurrentUICulture);
        }

        /// <summary>A toolbox item as the helper builds it: in the helper's kind of store, in a transaction never committed.</summary>
        private static ModelingToolboxItem ToolboxItem(string id)
        {
            // The store is disposed on return while the item is kept; one test later merges this
            // item's prototype into a different store.
            using (Store store = new Store(null, typeof(WelraVioDomainModel)))
            using (store.TransactionManager.BeginTransaction("CreateToolboxItems"))
            {
                return new WelraVioToolboxHelper(new ServiceContainer()).GetToolboxItem(id, store);
            }
        }

        [Fact]
        public void The_toolbox_gives_the_four_items_with_their_resources_and_prototypes_and_refuses_an_unknown_id()
        {
            // The arrays run in parallel: index 0 is the connection tool, which has no prototype,
            // and the other three create Part, StartEvent and StopEvent.
            string[] names = { "Connection", "Part", "InputEvent", "OutputEvent" };
            Guid?[] prototypes = { null, Part.DomainClassId, StartEvent.DomainClassId, StopEvent.DomainClassId };
            for (int i = 0; i < names.Length; i++)
            {
                ModelingToolboxItem item = ToolboxItem("SOLVETRO.WelraVio." + names[i] + "ToolboxItem");
                Assert.Equal(Resource(names[i] + "ToolboxItem"), item.DisplayName);
                Assert.Equal(Resource(names[i] + "ToolboxTooltip"), item.Description);
                Assert.NotNull(item.Bitmap);
                Assert.Equal(Resource("WelraVioToolboxTab"), item.TabDisplayName);
                ToolboxItemFilterAttribute[] filters = item.Filter.Cast<ToolboxItemFilterAttribute>().ToArray();
                // For example, i = 0 expects two filter strings with the shared one first, and
                // every other item expects only the shared one.
                Assert.Equal(i == 0 ? new[] { "WelraVio.1.0", "Connection.1.0" } : new[] { "WelraVio.1.0" }, filters.Select(f => f.FilterString));
                // Only the first filter's type is checked, and that is the shared filter for every
                // item.
                Assert.Equal(ToolboxItemFilterType.Require, filters[0].FilterType);
                // Tools without a prototype compare as null; element tools must hold exactly one
                // root element of the expected class, or Single throws.
                Assert.Equal(prototypes[i], item.Prototype == null ? (Guid?)null : item.Prototype.RootProtoElements.Single().DomainClassId);
            }
            // An unknown id gives null from the item lookup rather than an exception.
            Assert.Null(ToolboxItem("SOLVETRO.WelraVio.UnknownToolboxItem"));

            WelraVioToolboxHelper helper = new WelraVioToolboxHelper(new ServiceContainer());
            // Asking for the data of an unknown name throws instead, with the resource message
            // formatted around that name.
            InvalidOperationException e = Assert.Throws<InvalidOperationException>(() => helper.GetToolboxItemData("Unknown", DataFormats.GetFormat(DataFormats.Text)));
            Assert.Equal(string.Format(Resource("UnresolvedToolboxItem"), "Unknown"), e.Message);
        }

        [Fact]
        public void Dropping_an_element_prototype_onto_a_board_adds_a_new_element_with_its_shape_and_a_board_prototype_is_refused()
        {
            // Prototypes are made in another store whose elements are rolled back, as the toolbox helper makes them.
            ElementGroupPrototype adder, board;
            using (Store source = new Store(null, typeof(WelraVioDomainModel)))
            using (source.TransactionManager.BeginTransaction("Prototypes"))
            {
                ElementGroup group = new ElementGroup(source.DefaultPartition);
                // Name and PartType are captured in the prototype, so every merge below reproduces
                // both values.
                group.AddGraph(new Part(source) { Name = "Adder", PartType = "IAdder" }, true);
                adder = group.CreatePrototype();
                group = new ElementGroup(source.DefaultPartition);
                group.AddGraph(new Board(source), true);
                board = group.CreatePrototype();
            }
            // A prototype from the toolbox helper itself, to show that toolbox items merge the
            // same way as hand-made ones.
            ElementGroupPrototype stop = ToolboxItem("SOLVETRO.WelraVio.OutputEventToolboxItem").Prototype;

            using (Store store = new Store(null, typeof(WelraVioDomainModel)))
            {
                Board target = Setup.BoardWithDiagram(store, out WelraVioDiagram diagram);
                // Merging one prototype twice must create two separate parts, which is checked
                // below through their differing Ids.
                Assert.True(ElementMerge.Merge(target, adder));
                Assert.True(ElementMerge.Merge(target, adder));
                Assert.True(ElementMerge.Merge(target, stop));
                // A board cannot be merged into a board: Merge returns false, nothing is added,
                // and the store still holds a single board.
                Assert.False(ElementMerge.Merge(target, board));

                Part[] parts = target.Element.OfType<Part>().ToArray();
                Assert.Equal(2, parts.Length);
                Assert.NotEqual(parts[0].Id, parts[1].Id);
                Assert.All(parts, p => Assert.Equal(new[] { "Adder", "IAdder" }, new[] { p.Name, p.PartType }));
                // Index 2 depends on merge order: the two parts come first, then the stop event.
                Assert.IsType<StopEvent>(target.Element[2]);
                Assert.Equal(3, target.Element.Count);
                Assert.Single(store.ElementDirectory.AllElements.OfType<Board>());
                // Each merged element needs exactly one node shape on this diagram, created by the
                // diagram rules enabled during setup.
                foreach (SOLVETRO.WelraVio.Element element in target.Element)
                    Assert.Single(PresentationViewsSubject.GetPresentation(element).OfType<NodeShape>(), s => s.Diagram == diagram);
            }
        }

        [Fact]
        public void The_connection_tool_becomes_the_views_mouse_action_and_a_drag_between_shapes_adds_a_flow_with_its_connector()
        {
            using (Store store = new Store(null, typeof(WelraVioDomainModel)))
            {
                Board board = Setup.BoardWithDiagram(store, out WelraVioDiagram diagram);
                Part part = null;
                StopEvent stop = null;
                // The elements are added in their own committed transaction, so their shapes exist
                // before they are looked up.
                Setup.Change(store, delegate
                {
                    part = new Part(store) { Name = "Adder" };
                    stop = new StopEvent(store);
                    board.Element.Add(part);
                    board.Element.Add(stop);
                });
                NodeShape partShape = PresentationViewsSubject.GetPresentation(part).OfType<PartShape>().Single();
                NodeShape stopShape = PresentationViewsSubject.GetPresentation(stop).OfType<StopEventShape>().Single();
                // The centres of the two shapes serve as drag ends, and (100, 100) serves as a
                // point on no shape.
                PointD onPart = partShape.AbsoluteBounds.Center, onStop = stopShape.AbsoluteBounds.Center, bare = new PointD(100, 100);

                // A view with a toolbox is needed so that entering the view can turn the selected
                // tool into the client's active mouse action.
                DiagramView view = new DiagramView(diagram);
                DiagramToolbox toolbox = new DiagramToolbox();
                view.Toolbox = toolbox;
                DiagramClientView client = view.DiagramClientView;
                toolbox.SetSelectedToolboxItem(ToolboxItem(ConnectionId));
                diagram.OnViewMouseEnter(new DiagramPointEventArgs(client));
                ConnectAction action = Assert.IsAssignableFrom<ConnectAction>(client.ActiveMouseAction);
                Assert.Equal("ConnectionConnectAction", action.GetType().Name);
                // The cursor shows the action's rule: No over bare diagram, the unchanged default
                // cursor over a shape that can start a flow.
                Assert.Same(Cursors.No, action.GetCursor(Cursors.Default, client, bare));
                Assert.Same(Cursors.Default, action.GetCursor(Cursors.Default, client, onPart));

                // From the bare diagram, or onto it: refused, nothing made; the drag still uses up the tool's selection.
                Assert.False(action.Drag(client, bare, onPart));
                // Re-entering the view shows that the refused drag left no active action, so the
                // tool is selected again before the next try.
                diagram.OnViewMouseEnter(new DiagramPointEventArgs(client));
                Assert.Null(client.ActiveMouseAction);
                toolbox.SetSelectedToolboxItem(ToolboxItem(ConnectionId));
                diagram.OnViewMouseEnter(new DiagramPointEventArgs(client));
                // Dragging from a shape onto bare diagram is refused as well, and afterwards no
                // flow link exists at all.
                Assert.False(action.Drag(client, onPart, bare));
                Assert.Empty(store.ElementDirectory.AllElements.OfType<ElementReferencesTargetElement>());

                toolbox.SetSelectedToolboxItem(ToolboxItem(ConnectionId));
                diagram.OnViewMouseEnter(new DiagramPointEventArgs(client));
                // Reselecting the tool yields the same action instance as before.
                Assert.Same(action, client.ActiveMouseAction);
                Assert.True(action.Drag(client, onPart, onStop));
                // A completed drag also clears the active action, and re-entering the view does
                // not bring it back, because the selection was used up.
                Assert.Null(client.ActiveMouseAction);
                diagram.OnViewMouseEnter(new DiagramPointEventArgs(client));
                Assert.Null(client.ActiveMouseAction);
                // Exactly one flow link exists, and its source and target follow the drag
                // direction, from part to stop event.
                ElementReferencesTargetElement flow = store.ElementDirectory.AllElements.OfType<ElementReferencesTargetElement>().Single();
                Assert.Same(part, flow.SourceElement);
                Assert.Same(stop, flow.TargetElement);
                // The connector is created for the new link and joins the two shapes found before
                // the drag.
                FlowConnector connector = PresentationViewsSubject.GetPresentation(flow).OfType<FlowConnector>().Single();
                Assert.Same(partShape, connector.FromShape);
                Assert.Same(stopShape, connector.ToShape);
            }
        }
    }
}
