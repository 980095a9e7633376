/*
 * Joins WAV files: args[0] is the sox path, args[1] the output, remaining arguments the inputs in
 * order.
 */
using System.Linq;

namespace jp.seldarix.chopli.SoxController
{
    class Program
    {
        static void Main(string[] args)
        {
            new SoxController().combainWav(args.Skip(2).ToList(), args[1], args[0]).Wait();
        }
    }
}
