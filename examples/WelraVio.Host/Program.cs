// Example host: opens a .welravio file in a store with the WelraVio domain model, as the designer would, prints the
// serialization messages and the board, and saves the board back (to the second path, if one is given). The board's
// diagram is opened from the diagram file beside it (<file>.diagram; a new one when there is none), printed and saved
// beside the saved board.
namespace WelraVio.Host
{
    using System;
    using System.Globalization;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;
    using SOLVETRO.WelraVio;

    public static class Program
    {
        public static int Main(string[] args)
        {
            // The exit code is 2 for wrong usage, 1 when loading or saving fails and 0 on success,
            // so a caller can tell a bad command line from a bad file.
            if (args.Length < 1 || args.Length > 2)
            {
                Console.Error.WriteLine("usage: WelraVio.Host.exe <file.welravio> [<save to>]");
                return 2;
            }
            // The store is built with the WelraVio domain model so that its classes and
            // relationships are known before any file is read; the using block disposes the store
            // on every return below, including the early failures.
            using (Store store = new Store(null, typeof(WelraVioDomainModel)))
            {
                SerializationResult loaded = new SerializationResult();
                // LoadModel reports problems into the result rather than throwing, and a null
                // board means the load failed; the messages are printed before the null check so
                // the reason for a failure is still shown.
                Board board = WelraVioSerializationHelper.Instance.LoadModel(loaded, store.DefaultPartition, args[0]);
                foreach (SerializationMessage message in loaded)
                    Console.WriteLine(message);
                if (board == null)
                    return 1;

                Console.WriteLine("Board {0} (implements {1}; usings {2})", board.Name, board.Implements, board.Usings);
                foreach (Element element in board.Element)
                    Console.WriteLine("  {0}", Describe(element));
                foreach (Element element in board.Element)
                {
                    foreach (ElementReferencesTargetElement flow in ElementReferencesTargetElement.GetLinksToTargetElement(element))
                        Console.WriteLine("  flow {0} -> {1}: type {2}, input {3}, output {4}", Describe(flow.SourceElement), Describe(flow.TargetElement), flow.Type, flow.InputName, flow.OutputName);
                }

                SerializationResult diagramLoaded = new SerializationResult();
                // The diagram is looked up at the board path plus ".diagram", for example
                // "a.welravio" gives "a.welravio.diagram", and the loaded board is passed in so
                // the diagram is tied to it.
                WelraVioDiagram diagram = WelraVioSerializationHelper.Instance.LoadDiagram(diagramLoaded, store.DefaultPartition, args[0] + ".diagram", board);
                foreach (SerializationMessage message in diagramLoaded)
                    Console.WriteLine(message);
                if (diagram == null)
                    return 1;
                Console.WriteLine("Diagram of {0}", board.Name);
                foreach (ShapeElement shape in diagram.NestedChildShapes)
                {
                    BinaryLinkShape connector = shape as BinaryLinkShape;
                    // Connectors are told apart from node shapes by the cast; every shape's
                    // subject, and each connector end's subject, is cast to Element, so the
                    // diagram's shapes are expected to present Elements.
                    if (connector == null)
                        Console.WriteLine("  {0} of {1} at {2}", shape.GetType().Name, Describe((Element)shape.ModelElement), Bounds(shape));
                    else
                        Console.WriteLine("  {0} from {1} of {2} to {3} of {4}", shape.GetType().Name, connector.FromShape.GetType().Name, Describe((Element)connector.FromShape.ModelElement), connector.ToShape.GetType().Name, Describe((Element)connector.ToShape.ModelElement));
                }

                // With one argument the target is the input path, so the board and its diagram
                // file are overwritten in place.
                string target = args.Length > 1 ? args[1] : args[0];
                SerializationResult saved = new SerializationResult();
                // A single result collects the messages of both saves, so Failed below covers
                // either one.
                WelraVioSerializationHelper.Instance.SaveModel(saved, board, target);
                // The diagram is only written when the board was saved without failure, so a
                // failed board save does not leave a new diagram file beside an unwritten board.
                if (!saved.Failed)
                    WelraVioSerializationHelper.Instance.SaveDiagram(saved, diagram, target + ".diagram");
                foreach (SerializationMessage message in saved)
                    Console.WriteLine(message);
                if (saved.Failed)
                    return 1;
                Console.WriteLine("Saved to {0} and {0}.diagram", target);
                return 0;
            }
        }

        private static string Bounds(ShapeElement shape)
        {
            RectangleD b = shape.AbsoluteBounds;
            // The invariant culture makes decimals print with a point on any machine, for example
            // "(0.5, 0.5) size 1 x 1".
            return string.Format(CultureInfo.InvariantCulture, "({0}, {1}) size {2} x {3}", b.Left, b.Top, b.Width, b.Height);
        }

        private static string Describe(Element element)
        {
            Part part = element as Part;
            // A Part is shown by name and part type; any other element by class name and its Id in
            // the "D" format, 32 hex digits in hyphenated groups.
            return part != null ? string.Format("Part {0} ({1})", part.Name, part.PartType) : element.GetType().Name + " " + element.Id.ToString("D");
        }
    }
}
