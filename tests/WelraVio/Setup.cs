/*
 * Test helpers that wrap model edits in one committed store transaction and build a board already
 * shown on a diagram, so tests start from the state the designer starts in.
 */
using System;
using Microsoft.VisualStudio.Modeling;
using SOLVETRO.WelraVio;

namespace Tests.WelraVio
{
    internal static class Setup
    {
        public static void Change(Store store, Action change)
        {
            using (Transaction t = store.TransactionManager.BeginTransaction("Change"))
            {
                change();
                t.Commit();
            }
        }

        /// <summary>As the designer starts: diagram rules on, then a board and the diagram that presents it, committed.</summary>
        public static Board BoardWithDiagram(Store store, out WelraVioDiagram diagram)
        {
            // Diagram rules are switched on before anything is added, so the shapes for the
            // board's elements are created by later edits.
            WelraVioDomainModel.EnableDiagramRules(store);
            Board board = null;
            WelraVioDiagram d = null;
            Change(store, delegate
            {
                board = new Board(store) { Name = "Calculator" };
                d = new WelraVioDiagram(store);
                d.Associate(board);
            });
            // An anonymous method cannot assign an out parameter, so the diagram is captured in a
            // local and copied out after the commit.
            diagram = d;
            return board;
        }
    }
}
