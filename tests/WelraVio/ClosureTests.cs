using System;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Validation;
using SOLVETRO.WelraVio;
using Xunit;

namespace Tests.WelraVio
{
    public class ClosureTests
    {
        private static Store NewStore()
        {
            Store store = new Store((IServiceProvider)null, new Type[0]);
            store.LoadDomainModels(typeof(WelraVioDomainModel));
            return store;
        }

        [Fact]
        public void Deleting_a_board_deletes_its_elements_and_their_flows()
        {
            using (Store store = NewStore())
            using (store.TransactionManager.BeginTransaction("Delete board"))
            {
                Board board = new Board(store);
                Part part = new Part(store);
                StartEvent start = new StartEvent(store);
                board.Element.Add(part);
                board.Element.Add(start);
                ElementReferencesTargetElementBuilder.Connect(start, part);
                Board other = new Board(store);

                board.Delete();

                Assert.Equal(new ModelElement[] { other }, store.ElementDirectory.AllElements);
                Assert.True(part.IsDeleted && start.IsDeleted);
            }
        }

        [Fact]
        public void Deleting_an_element_deletes_its_flows_only_and_a_link_deletes_as_far_as_its_roles_propagate()
        {
            using (Store store = NewStore())
            using (store.TransactionManager.BeginTransaction("Delete element"))
            {
                Board board = new Board(store);
                Part part = new Part(store);
                StartEvent start = new StartEvent(store);
                StopEvent stop = new StopEvent(store);
                board.Element.Add(part);
                board.Element.Add(start);
                board.Element.Add(stop);
                ElementLink inFlow = ElementReferencesTargetElementBuilder.Connect(start, part);
                ElementLink outFlow = ElementReferencesTargetElementBuilder.Connect(part, stop);
                ElementLink stopFlow = ElementReferencesTargetElementBuilder.Connect(start, stop);

                part.Delete();
                Assert.True(part.IsDeleted && inFlow.IsDeleted && outFlow.IsDeleted);
                Assert.Equal(new Element[] { start, stop }, board.Element.ToArray());
                Assert.False(board.IsDeleted);

                // A flow deleted alone takes neither end along.
                stopFlow.Delete();
                Assert.True(stopFlow.IsDeleted);
                Assert.False(start.IsDeleted || stop.IsDeleted);

                // Board.MergeDisconnect's delete: only the link, not the element it embeds.
                BoardHasElements.GetLinks(board, start).Single().Delete(BoardHasElements.BoardDomainRoleId, BoardHasElements.ElementDomainRoleId);
                Assert.False(start.IsDeleted);
                Assert.Null(start.Board);
                // Without roles to spare, deleting the embedding link deletes the embedded element.
                BoardHasElements.GetLinks(board, stop).Single().Delete();
                Assert.True(stop.IsDeleted);
                Assert.Equal(new ModelElement[] { board, start }, store.ElementDirectory.AllElements);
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
                boardGroup.AddGraph(board, true);
                Assert.Equal(new ModelElement[] { board, part, stop }.Concat(BoardHasElements.GetLinksToElement(board)).OrderBy(e => e.Id),
                    boardGroup.ModelElements.OrderBy(e => e.Id));

                ElementGroup partGroup = new ElementGroup(store.DefaultPartition);
                partGroup.AddGraph(part, true);
                Assert.Equal(new ModelElement[] { part }, partGroup.ModelElements);
            }
        }

        [Fact]
        public void A_valid_board_validates_without_errors()
        {
            using (Store store = NewStore())
            {
                using (Transaction t = store.TransactionManager.BeginTransaction("Build"))
                {
                    Board board = new Board(store) { Name = "Calculator" };
                    board.Element.Add(new Part(store) { Name = "Adder" });
                    board.Element.Add(new Part(store) { Name = "Adder" });
                    board.Element.Add(new StopEvent(store));
                    t.Commit();
                }

                ValidationController controller = new ValidationController();
                Assert.Empty(controller.Validate(store, ValidationCategories.Load | ValidationCategories.Save | ValidationCategories.Menu).Errors);
                Assert.Empty(controller.Validate(store, ValidationCategories.Menu).Errors);
            }
        }
    }
}
