/*
 * Checks the WelraVio domain model without a diagram: building a board with elements and flows,
 * moving elements between boards, the flow builder's refusals, and the domain model's factory
 * methods. A test-only domain model, loaded alongside WelraVio, adds one change rule. That rule
 * appends each property change to a static list, so the first test can check which changes the
 * rules see and when. Each test works inside an open transaction on its own store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using SOLVETRO.WelraVio;
using Xunit;

namespace Tests.WelraVio
{
    public class ModelTests
    {
        /// <summary>Records, in a test-only domain model, the property changes the store's change rules see.</summary>
        [DependsOnDomainModel(typeof(WelraVioDomainModel))]
        public class RecordingDomainModel : DomainModel
        {
            /// <summary>
            /// The list is static and shared across tests, so the recording test clears it before
            /// building its store.
            /// </summary>
            public static readonly List<string> Changes = new List<string>();

            /// <summary>
            /// This is the domain model's own id; the DependsOnDomainModel attribute ties this
            /// model to WelraVio.
            /// </summary>
            public RecordingDomainModel(Store store) : base(store, new Guid("0f6c3a52-9d1e-4b7a-8c25-6e4d3b2a1f90")) { }

            /// <summary>
            /// RecordChanges is the only type this model contributes, and listing it here registers
            /// the rule with the store.
            /// </summary>
            protected override Type[] GetGeneratedDomainModelTypes() { return new[] { typeof(RecordChanges) }; }

            /// <summary>
            /// This model defines no classes or relationships, so both of its factories refuse
            /// every type.
            /// </summary>
            public override ModelElement CreateElement(Partition partition, Type elementType, PropertyAssignment[] propertyAssignments) { throw new NotSupportedException(); }

            public override ElementLink CreateElementLink(Partition partition, Type elementLinkType, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments) { throw new NotSupportedException(); }

            public override System.Resources.ResourceManager ResourceManager { get { return null; } }
        }

        /// <summary>
        /// RuleOn ModelElement makes the rule apply to every element and link in the store.
        /// </summary>
        [RuleOn(typeof(ModelElement))]
        public sealed class RecordChanges : ChangeRule
        {
            public override void ElementPropertyChanged(ElementPropertyChangedEventArgs e)
            {
                // Each entry has the form TypeName.PropertyName, for example Board.Name.
                RecordingDomainModel.Changes.Add(e.ModelElement.GetType().Name + "." + e.DomainProperty.Name);
            }
        }

        [Fact]
        public void A_board_is_modelled_with_elements_and_flows_and_elements_move_between_boards()
        {
            RecordingDomainModel.Changes.Clear();
            using (Store store = new Store(null, typeof(RecordingDomainModel)))
            using (Transaction t = store.TransactionManager.BeginTransaction("Build board"))
            {
                Board board = new Board(store) { Name = "Calculator", Implements = "ICalculator", Usings = "System" };
                Part part = new Part(store) { Name = "Adder", PartType = "Adder" };
                StartEvent start = new StartEvent(store);
                StopEvent stop = new StopEvent(store);
                board.Element.Add(part);
                board.Element.Add(start);
                // Setting Board from the element's side adds the element to board.Element just as
                // Add does, after part and start.
                stop.Board = board;

                var inFlow = (ElementReferencesTargetElement)ElementReferencesTargetElementBuilder.Connect(start, part);
                inFlow.Type = "int";
                inFlow.InputName = "Add";
                inFlow.OutputName = "Sum";
                var outFlow = (ElementReferencesTargetElement)ElementReferencesTargetElementBuilder.Connect(part, stop);

                Assert.Equal(new Element[] { part, start, stop }, board.Element.ToArray());
                Assert.Same(board, part.Board);
                Assert.Same(board, stop.Board);
                Assert.Equal(new Element[] { part }, start.TargetElement.ToArray());
                Assert.Equal(new Element[] { start }, part.SourceElement.ToArray());
                Assert.Equal(new Element[] { stop }, part.TargetElement.ToArray());
                Assert.Same(start, inFlow.SourceElement);
                Assert.Same(part, inFlow.TargetElement);
                Assert.Equal(new[] { "int", "Add", "Sum" }, new[] { inFlow.Type, inFlow.InputName, inFlow.OutputName });
                // outFlow was left alone, so it carries the defaults (string), Process and Result.
                Assert.Equal(new[] { "(string)", "Process", "Result" }, new[] { outFlow.Type, outFlow.InputName, outFlow.OutputName });
                Assert.Equal("Calculator|ICalculator|System|Adder|Adder", string.Join("|", board.Name, board.Implements, board.Usings, part.Name, part.PartType));

                // An element is on at most one board: setting another board moves it, null takes it off.
                Board other = new Board(store);
                // Assigning another board moves the element: it gets one embedding link to the new
                // board and none is left to the old one.
                part.Board = other;
                Assert.Same(other, part.Board);
                Assert.Equal(new Element[] { start, stop }, board.Element.ToArray());
                Assert.Equal(new Element[] { part }, other.Element.ToArray());
                Assert.Single(BoardHasElements.GetLinks(other, part));
                // Setting null removes only the embedding link; the part is not deleted and its
                // flow from start remains.
                part.Board = null;
                Assert.Null(part.Board);
                Assert.Empty(other.Element);
                // start and stop keep their two links to the first board.
                Assert.Equal(2, BoardHasElements.GetLinksToElement(board).Count);
                Assert.False(part.IsDeleted);
                Assert.Same(part, start.TargetElement.Single());

                // The change rules fire when the top-level transaction commits.
                Assert.Empty(RecordingDomainModel.Changes);
                t.Commit();
                // There are eight entries, one per property set during the build, in assignment
                // order. outFlow's defaults, role changes and board moves add none.
                Assert.Equal(new[] { "Board.Name", "Board.Implements", "Board.Usings", "Part.Name", "Part.PartType",
                    "ElementReferencesTargetElement.Type", "ElementReferencesTargetElement.InputName", "ElementReferencesTargetElement.OutputName" },
                    RecordingDomainModel.Changes);
            }
        }

        [Fact]
        public void The_builder_refuses_a_non_element_and_a_null_source()
        {
            using (Store store = new Store(null, typeof(WelraVioDomainModel)))
            using (store.TransactionManager.BeginTransaction("Refusals"))
            {
                Board board = new Board(store);
                Part part = new Part(store);
                // A null source, or a board at either end, is refused.
                Assert.False(ElementReferencesTargetElementBuilder.CanAcceptSource(null));
                Assert.False(ElementReferencesTargetElementBuilder.CanAcceptSource(board));
                Assert.False(ElementReferencesTargetElementBuilder.CanAcceptTarget(board));
                Assert.False(ElementReferencesTargetElementBuilder.CanAcceptSourceAndTarget(part, board));
                Assert.False(ElementReferencesTargetElementBuilder.CanAcceptSourceAndTarget(board, part));
                // Both ends null gives false, yet a null source with a real target throws, and so
                // does Connect with a null target.
                Assert.False(ElementReferencesTargetElementBuilder.CanAcceptSourceAndTarget(null, null));
                Assert.Throws<ArgumentNullException>(() => ElementReferencesTargetElementBuilder.CanAcceptSourceAndTarget(null, part));
                Assert.Throws<ArgumentNullException>(() => ElementReferencesTargetElementBuilder.Connect(part, null));
            }
        }

        [Fact]
        public void The_domain_model_builds_each_listed_type_and_rejects_others_with_the_resource_message()
        {
            using (Store store = new Store(null, typeof(WelraVioDomainModel)))
            using (store.TransactionManager.BeginTransaction("Create"))
            {
                // A second model instance over the same store is created only to call its factory
                // methods directly.
                WelraVioDomainModel model = new WelraVioDomainModel(store);
                Partition partition = store.DefaultPartition;
                // Nine types are created without property assignments, and each must come back as
                // exactly that type.
                foreach (Type type in new[] { typeof(Board), typeof(Part), typeof(StartEvent), typeof(StopEvent), typeof(WelraVioDiagram),
                    typeof(FlowConnector), typeof(PartShape), typeof(StartEventShape), typeof(StopEventShape) })
                {
                    Assert.IsType(type, model.CreateElement(partition, type, null));
                }

                Board board = new Board(store);
                Part part = new Part(store);
                // Creating the embedding link from role assignments wires both ends, so part.Board
                // is set too.
                ElementLink link = model.CreateElementLink(partition, typeof(BoardHasElements),
                    new[] { new RoleAssignment(BoardHasElements.BoardDomainRoleId, board), new RoleAssignment(BoardHasElements.ElementDomainRoleId, part) }, null);
                Assert.Same(board, ((BoardHasElements)link).Board);
                Assert.Same(board, part.Board);
                // The factory accepts a flow from a part to itself.
                link = model.CreateElementLink(partition, typeof(ElementReferencesTargetElement),
                    new[] { new RoleAssignment(ElementReferencesTargetElement.SourceElementDomainRoleId, part), new RoleAssignment(ElementReferencesTargetElement.TargetElementDomainRoleId, part) }, null);
                Assert.Same(part, part.TargetElement.Single());

                // Element, the base type of the element kinds, cannot be created. StartsWith
                // leaves room for any text after the message.
                var e1 = Assert.Throws<ArgumentException>(() => model.CreateElement(partition, typeof(Element), null));
                Assert.StartsWith("The element type Element is not a class of the WelraVio domain model.", e1.Message);
                // Board is a class, not a relationship, so the link factory refuses it.
                var e2 = Assert.Throws<ArgumentException>(() => model.CreateElementLink(partition, typeof(Board), new RoleAssignment[0], null));
                Assert.StartsWith("The link type Board is not a relationship of the WelraVio domain model.", e2.Message);
            }
        }
    }
}
