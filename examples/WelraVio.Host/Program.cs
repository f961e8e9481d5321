// Example host: opens a .welravio file in a store with the WelraVio domain model, as the designer would, prints the
// serialization messages and the board, and saves the board back (to the second path, if one is given).
namespace WelraVio.Host
{
    using System;
    using Microsoft.VisualStudio.Modeling;
    using SOLVETRO.WelraVio;

    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1 || args.Length > 2)
            {
                Console.Error.WriteLine("usage: WelraVio.Host.exe <file.welravio> [<save to>]");
                return 2;
            }
            using (Store store = new Store((IServiceProvider)null, typeof(WelraVioDomainModel)))
            {
                SerializationResult loaded = new SerializationResult();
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

                string target = args.Length > 1 ? args[1] : args[0];
                SerializationResult saved = new SerializationResult();
                WelraVioSerializationHelper.Instance.SaveModel(saved, board, target);
                foreach (SerializationMessage message in saved)
                    Console.WriteLine(message);
                if (saved.Failed)
                    return 1;
                Console.WriteLine("Saved to {0}", target);
                return 0;
            }
        }

        private static string Describe(Element element)
        {
            Part part = element as Part;
            return part != null ? string.Format("Part {0} ({1})", part.Name, part.PartType) : element.GetType().Name + " " + element.Id.ToString("D");
        }
    }
}
