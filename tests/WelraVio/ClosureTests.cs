/*
 * Checks how deletion and copying spread through the WelraVio model and its diagram, and that a
 * well-formed board passes validation. Boards are built through the diagram, so each element and
 * flow gets a shape or connector. That lets the tests see presentation elements removed along with
 * their subjects. Copying is checked with ElementGroup.AddGraph, once from a board and once from a
 * single part.
 */
using System;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Validation;
using SOLVETRO.WelraVio;
using Xunit;

namespace Tests.WelraVio
{
    public class ClosureTests
    {
        private static Store NewStore()
        {
            // Only the WelraVio domain model is loaded, and no service provider is passed.
            return new Store(null, typeof(WelraVioDomainModel));
        }

        /// <summary>As the designer builds it: a board with its diagram, then elements and flows, which the diagram rules give shapes and connectors.</summary>
        private static Board NewBoardOnDiagram(Store store, Func<Element[]> createElements)
        {
            Board board = Setup.BoardWithDiagram(store, out _);
            Setup.Change(store, delegate
            {
                Element[] elements = createElements();
                foreach (Element element in elements)
                    board.Element.Add(element);
                // Flows chain neighbours in array order: for three elements the flows are 0→1 and
                // 1→2, so n elements give n−1 flows.
                for (int i = 1; i < elements.Length; i++)
                    ElementReferencesTargetElementBuilder.Connect(elements[i - 1], elements[i]);
            });
            return board;
        }

        private static PresentationElement PresentationOf(ModelElement element)
        {
            // Single throws unless the element has exactly one presentation, so each call also
            // asserts that.
            return PresentationViewsSubject.GetPresentation(element).Single();
        }

        [Fact]
        public void Deleting_a_board_deletes_its_elements_their_flows_and_all_their_shapes()
        {
            using (Store store = NewStore())
            {
                StartEvent start = null;
                // start is assigned inside the lambda, which NewBoardOnDiagram runs before it
                // returns, so start is already set on the next line.
                Board board = NewBoardOnDiagram(store, () => new Element[] { start = new StartEvent(store), new Part(store) });
                Assert.IsType<FlowConnector>(PresentationOf(ElementReferencesTargetElement.GetLinksToTargetElement(start).Single()));

                Setup.Change(store, delegate { board.Delete(); });

                // An empty directory means the diagram, every shape and connector, both elements
                // and all links went with the board.
                Assert.Empty(store.ElementDirectory.AllElements);
            }
        }

        [Fact]
        public void Deleting_an_element_deletes_its_flows_and_shapes_only_and_a_link_deletes_as_far_as_its_roles_propagate()
        {
            using (Store store = NewStore())
            {
                Part part = null;
                StartEvent start = null;
                StopEvent stop = null;
                Board board = NewBoardOnDiagram(store, () => new Element[] { start = new StartEvent(store), part = new Part(store), stop = new StopEvent(store) });
                ElementLink inFlow = ElementReferencesTargetElement.GetLinksToTargetElement(start).Single();
                ElementLink outFlow = ElementReferencesTargetElement.GetLinksToTargetElement(part).Single();
                // inFlow runs start→part and outFlow runs part→stop, so both touch part. Their
                // connectors go with it, while the board's diagram and the other two shapes stay.
                PresentationElement[] gone = { PresentationOf(part), PresentationOf(inFlow), PresentationOf(outFlow) };
                PresentationElement[] kept = { PresentationOf(board), PresentationOf(start), PresentationOf(stop) };

                // The transaction is never committed, so every check sees the in-transaction
                // state, and disposing it rolls the changes back.
                using (store.TransactionManager.BeginTransaction("Delete"))
                {
                    part.Delete();
                    Assert.True(part.IsDeleted && inFlow.IsDeleted && outFlow.IsDeleted && gone.All(p => p.IsDeleted));
                    Assert.False(board.IsDeleted || kept.Any(p => p.IsDeleted));
                    Assert.Equal(new Element[] { start, stop }, board.Element.ToArray());

                    // A flow deleted alone takes neither end along.
                    ElementLink stopFlow = ElementReferencesTargetElementBuilder.Connect(start, stop);
                    stopFlow.Delete();
                    Assert.True(stopFlow.IsDeleted);
                    Assert.False(start.IsDeleted || stop.IsDeleted);

                    // Board.MergeDisconnect's delete: only the link, not the element it embeds.
                    BoardHasElements.GetLinks(board, start).Single().Delete(BoardHasElements.BoardDomainRoleId, BoardHasElements.ElementDomainRoleId);
                    Assert.False(start.IsDeleted);
                    Assert.Null(start.Board);
                    // Without roles to spare, deleting the embedding link deletes the embedded element.
                    BoardHasElements.GetLinks(board, stop).Single().Delete();
                    // kept[2] is stop's shape, and it is removed along with stop.
                    Assert.True(stop.IsDeleted && kept[2].IsDeleted);
                }
            }
        }

        [Fact]
        public void A_copied_board_comes_with_its_elements_and_a_copied_element_without_its_board()
        {
            using (Store store = NewStore())
            using (store.TransactionManager.BeginTransaction("Copy"))
            {
                Board board = new Board(store);
                Part part = new Part(store);
                StopEvent stop = new StopEvent(store);
                board.Element.Add(part);
                board.Element.Add(stop);

                ElementGroup boardGroup = new ElementGroup(store.DefaultPartition);
                // The expected set is the board, both elements and the two embedding links. Both
                // sides are sorted by Id because the group's order is not part of the check.
                boardGroup.AddGraph(board, true);
                Assert.Equal(new ModelElement[] { board, part, stop }.Concat(BoardHasElements.GetLinksToElement(board)).OrderBy(e => e.Id),
                    boardGroup.ModelElements.OrderBy(e => e.Id));

                ElementGroup partGroup = new ElementGroup(store.DefaultPartition);
                partGroup.AddGraph(part, true);
                // Starting from the part alone gathers neither its board nor the embedding link.
                Assert.Equal(new ModelElement[] { part }, partGroup.ModelElements);
            }
        }

        [Fact]
        public void A_valid_board_validates_without_errors()
        {
            using (Store store = NewStore())
            {
                // Two parts share the name Adder, so duplicate part names are not a validation
                // error.
                NewBoardOnDiagram(store, () => new Element[] { new StartEvent(store), new Part(store) { Name = "Adder" }, new Part(store) { Name = "Adder" }, new StopEvent(store) });

                ValidationController controller = new ValidationController();
                Assert.Empty(controller.Validate(store, ValidationCategories.Load | ValidationCategories.Save | ValidationCategories.Menu).Errors);
                // Menu is also validated on its own, besides the combined Load, Save and Menu run.
                Assert.Empty(controller.Validate(store, ValidationCategories.Menu).Errors);
            }
        }
    }
}
