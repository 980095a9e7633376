/*
 * Runs a real sox binary to synthesize short sine WAVs in a fresh temp directory, then checks the
 * file size and that combining concatenates the sample data in list order.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace jp.seldarix.chopli.SoxController
{
    public class SoxControllerTests
    {
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        private readonly SoxController sox = new SoxController { path_sox = "/usr/bin/sox" };

        private async Task<string> makeWav(string name, string seconds, string freq)
        {
            string wav = Path.Combine(dir, name);
            // The path is quoted so file names containing spaces, such as "a 1.wav", stay one
            // argument.
            await sox.exeSoxAsync("-n -r 8000 -b 16 \"" + wav + "\" synth " + seconds + " sine " + freq);
            return wav;
        }

        [Fact]
        public async Task exeSoxAsyncRunsSox()
        {
            // 0.5 s at 8000 Hz with 2 bytes per sample gives 8000 data bytes, plus the 44-byte
            // header, making 8044.
            Assert.Equal(8044, new FileInfo(await makeWav("a.wav", "0.5", "440")).Length);
        }

        [Fact]
        public async Task combainWavJoinsInOrderWithGivenSox()
        {
            string a = await makeWav("a 1.wav", "0.5", "440");
            string b = await makeWav("b.wav", "0.25", "660");
            string outWav = Path.Combine(dir, "out.wav");
            await new SoxController().combainWav(new List<string> { a, b }, outWav, "/usr/bin/sox");
            // Skipping each 44-byte header compares only the samples, since the output header
            // carries a different length.
            Assert.Equal(File.ReadAllBytes(a).Skip(44).Concat(File.ReadAllBytes(b).Skip(44)), File.ReadAllBytes(outWav).Skip(44));
            // A missing input file is expected to surface as InvalidOperationException.
            await Assert.ThrowsAsync<System.InvalidOperationException>(() => sox.combainWav(new List<string> { a, Path.Combine(dir, "none.wav") }, outWav));
        }
    }
}
