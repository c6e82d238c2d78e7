/*
 * Checks the converter example end to end: Lcm builds a recording in memory, Convert writes it to
 * a temporary folder and runs ConverterExample.exe under Mono, and Read parses the resulting .SCM
 * movie back into PID names and sample lists. Each test then compares the names, which carry the
 * ECU id in brackets, and the scaled values against expectations worked out from the frame bytes.
 * Frames hold one sample after another, and each sample is every PID's bytes in list order, so a
 * 2-byte RPM, 1-byte speed and 1-byte temperature make 4 bytes per sample.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Diagnostics;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 002's conversion of LCM recordings into scanner movies.
    /// </summary>
    public class LcmConverterTests
    {
        /// <summary>
        /// Offset of the first PID header in a movie, written as the sum of the field sizes before
        /// it; it works out to 3278, and Read starts its header walk there.
        /// </summary>
        private const int PIDHeadersStart = 20 + 3000 + 4 + 2 + 2 + 2 + 8 + 240;

        /// <summary>
        /// An LCM file: header, ECU ids, PID list and data offsets (as the endianness flag says),
        /// then each ECU's PID list and sample frames.
        /// </summary>
        private static byte[] Lcm(byte endianness, ushort samples, params (byte id, byte[] pids, byte[] frames)[] ecus)
        {
            int n = ecus.Length;
            var bytes = new List<byte>();
            // These values and the counts below are written in BitConverter's host byte order
            // whatever the flag says; only the offsets follow the flag.
            foreach (ushort value in new ushort[] { 0x1234, 0x5678 })
                bytes.AddRange(BitConverter.GetBytes(value));
            bytes.AddRange(new byte[] { 1, endianness, 2, 6, 0, 0, 0 });
            bytes.AddRange(BitConverter.GetBytes(samples));
            bytes.AddRange(BitConverter.GetBytes((ushort)n));
            bytes.Add(0);
            bytes.AddRange(ecus.Select(ecu => ecu.id));
            var lists = new List<uint>();
            var datas = new List<uint>();
            // The fixed header takes 16 bytes (two ushorts, seven flag bytes, two ushort counts,
            // one zero byte), then come n id bytes and 8n offset bytes, so PID data begins at 16 +
            // 9n; for one ECU with three PIDs and 12 frame bytes, the list sits at 25, the frames
            // at 28 and the file ends at 40.
            uint position = (uint)(16 + 9 * n);
            foreach (var ecu in ecus)
            {
                lists.Add(position);
                datas.Add(position + (uint)ecu.pids.Length);
                position += (uint)(ecu.pids.Length + ecu.frames.Length);
            }
            // All list offsets come before all data offsets; with a nonzero endianness flag each
            // offset's bytes are reversed, which is big-endian order on a little-endian host.
            foreach (uint offset in lists.Concat(datas))
            {
                byte[] offsetBytes = BitConverter.GetBytes(offset);
                bytes.AddRange(endianness == 0 ? offsetBytes : Enumerable.Reverse(offsetBytes).ToArray());
            }
            foreach (var ecu in ecus)
                bytes.AddRange(ecu.pids.Concat(ecu.frames));
            return bytes.ToArray();
        }

        /// <summary>
        /// The PID names and sample values of a movie.
        /// </summary>
        private static List<(string name, int[] values)> Read(byte[] movie)
        {
            // The PID count is a ushort at a fixed offset; each PID header starts with its own
            // ushort length, so headers are walked by that length rather than by a fixed stride.
            int count = BitConverter.ToUInt16(movie, 20 + 3000 + 4 + 4);
            var names = new List<string>();
            int position = PIDHeadersStart;
            for (int i = 0; i < count; i++)
            {
                // Names are UTF-16 in the 80 bytes after the length, padded with nulls that are
                // trimmed off.
                names.Add(Encoding.Unicode.GetString(movie, position + 2, 80).TrimEnd('\0'));
                position += BitConverter.ToUInt16(movie, position);
            }
            var result = new List<(string, int[])>();
            foreach (string name in names)
            {
                // After the headers come data blocks in the same PID order: an int32 block length,
                // an int32 sample count at +4 and the int32 samples from +8.
                int samples = BitConverter.ToInt32(movie, position + 4);
                result.Add((name, Enumerable.Range(0, samples).Select(i => BitConverter.ToInt32(movie, position + 8 + 4 * i)).ToArray()));
                position += BitConverter.ToInt32(movie, position);
            }
            // The blocks must end exactly at the end of the movie, so any stray or missing bytes
            // fail every test that reads a movie.
            Assert.Equal(movie.Length, position);
            return result;
        }

        /// <summary>
        /// Converts through the example program, which writes the movie beside the recording.
        /// </summary>
        private static byte[] Convert(byte[] lcm, TempFolder folder = null)
        {
            // A temporary folder is made and disposed here only when the caller passes none; a
            // caller's folder outlives the call, so files it placed stay in the converter's
            // working directory.
            using (var own = folder == null ? new TempFolder() : null)
            {
                string path = (folder ?? own).File("run.LCM", lcm);
                var info = new ProcessStartInfo("mono", "\"" + Path.Combine(ProgramRunner.BinDir, "ConverterExample.exe") + "\" \"" + path + "\"") { UseShellExecute = false, WorkingDirectory = (folder ?? own).Path };
                // MONO_IOMAP=all lets Mono match paths regardless of case and backslashes.
                info.EnvironmentVariables["MONO_IOMAP"] = "all";
                Assert.True(Process.Start(info).WaitForExit(30000));
                // The movie is expected beside the recording under the same name with an .SCM
                // extension; if the program wrote none, this read throws.
                return File.ReadAllBytes(Path.ChangeExtension(path, ".SCM"));
            }
        }

        [Fact]
        public void RecordingBecomesMovieWithScaledSamples()
        {
            // One ECU with PIDs 0x0C, 0x0D and 0x05 in that order gives three samples of four
            // bytes. First sample traced: 0x1AF8 is 6904, a quarter of which is 1726; 0x32 is 50;
            // 0x5A is 90, less 40, is 50.
            byte[] movie = Convert(Lcm(0, 3, (0x10, new byte[] { 0x0C, 0x0D, 0x05 },
                new byte[] { 0x1A, 0xF8, 0x32, 0x5A, 0x0B, 0xB8, 0x00, 0x28, 0x27, 0x10, 0x64, 0x7B })));

            // The first eight bytes of the movie are checked byte for byte.
            Assert.Equal(new byte[] { 0x4D, 0x44, 0x4C, 0x53, 0x19, 0xFC, 0xFF, 0xFF }, movie.Take(8));
            var pids = Read(movie);
            Assert.Equal(new[] { "Engine RPM[10]", "Vehicle Speed[10]", "Coolant Temp[10]" }, pids.Select(pid => pid.name));
            Assert.Equal(new[] { 1726, 750, 2500 }, pids[0].values);
            Assert.Equal(new[] { 50, 0, 100 }, pids[1].values);
            // Third sample: 0x2710 is 10000, a quarter gives 2500; 0x64 is 100; 0x7B is 123, less
            // 40, gives 83.
            Assert.Equal(new[] { 50, 0, 83 }, pids[2].values);
        }

        [Fact]
        public void SecondEcuIsReadFromItsBigEndianOffsets()
        {
            // Flag 1 writes the offsets big-endian; with two ECUs, data starts at 34, so ECU
            // 0x10's list is at 34 and its frames at 36, while ECU 0x18's list is at 42 and its
            // frames at 43.
            var pids = Read(Convert(Lcm(1, 2,
                (0x10, new byte[] { 0x0C, 0x0D }, new byte[] { 0x1A, 0xF8, 0x32, 0x0B, 0xB8, 0x00 }),
                (0x18, new byte[] { 0x05 }, new byte[] { 0x5A, 0x28 }))));

            // Each name carries its ECU id in hex, so the PIDs of both ECUs come out in one list,
            // first ECU first.
            Assert.Equal(new[] { "Engine RPM[10]", "Vehicle Speed[10]", "Coolant Temp[18]" }, pids.Select(pid => pid.name));
            Assert.Equal(new[] { 1726, 750 }, pids[0].values);
            // The second ECU's coolant bytes 0x5A and 0x28 give 90 minus 40 = 50 and 40 minus 40 =
            // 0.
            Assert.Equal(new[] { 50, 0 }, pids[2].values);
        }

        [Fact]
        public void BitMappedPidGivesOneGraphPerByteOfStates()
        {
            // PID 0x03 takes two bytes per sample and becomes two graphs, one per byte, ahead of
            // RPM, so each sample is four bytes.
            var pids = Read(Convert(Lcm(0, 3, (0x10, new byte[] { 0x03, 0x0C },
                new byte[] { 0x02, 0x01, 0x1A, 0xF8, 0x01, 0x00, 0x0B, 0xB8, 0x00, 0x00, 0x00, 0x28 }))));

            Assert.Equal(new[] { "Fuel Sys 1[10]", "Fuel Sys 2[10]", "Engine RPM[10]" }, pids.Select(pid => pid.name));
            // The expected values tie a byte of 0x01 to 0, 0x02 to 1 and a zero byte to 5, so Fuel
            // Sys 1 reads 0x02, 0x01, 0x00 as 1, 0, 5.
            Assert.Equal(new[] { 1, 0, 5 }, pids[0].values);
            Assert.Equal(new[] { 0, 5, 5 }, pids[1].values);
            // The last RPM bytes 0x00, 0x28 give 40, a quarter of which is 10.
            Assert.Equal(new[] { 1726, 750, 10 }, pids[2].values);
        }

        [Fact]
        public void Pid65ReadsEveryGraphFromItsOneStateByte()
        {
            // PID 0x65 takes two bytes: the first, 0x0F here, has four bits set and gives four
            // graphs; the second holds the states, one bit per graph in the same order.
            var pids = Read(Convert(Lcm(0, 5, (0x10, new byte[] { 0x65, 0x0C },
                new byte[] { 0x0F, 0x01, 0x1A, 0xF8, 0x0F, 0x02, 0x1A, 0xF8, 0x0F, 0x04, 0x1A, 0xF8, 0x0F, 0x08, 0x1A, 0xF8, 0x0F, 0x0F, 0x1A, 0xF8 }))));

            Assert.Equal(new[] { "PTO Status[10]", "Auto Trans[10]", "Manual Trans[10]", "Glow Plug[10]", "Engine RPM[10]" }, pids.Select(pid => pid.name));
            // Second bytes 0x01, 0x02, 0x04 and 0x08 light graphs 1, 2, 3 and 4 in turn, and 0x0F
            // lights all four.
            Assert.Equal(new[] { 1, 0, 0, 0, 1 }, pids[0].values);
            Assert.Equal(new[] { 0, 1, 0, 0, 1 }, pids[1].values);
            Assert.Equal(new[] { 0, 0, 1, 0, 1 }, pids[2].values);
            Assert.Equal(new[] { 0, 0, 0, 1, 1 }, pids[3].values);
            Assert.Equal(new[] { 1726, 1726, 1726, 1726, 1726 }, pids[4].values);
        }

        [Fact]
        public void PidsAfterPartlySupportedPid65ReadTheirOwnByteCounts()
        {
            // First byte 0x05 sets bits 0 and 2, so only PTO Status and Manual Trans appear, yet
            // 0x65 still takes two bytes; samples are five bytes, and reading fewer would shift
            // the timing and RPM bytes.
            var pids = Read(Convert(Lcm(0, 2, (0x10, new byte[] { 0x65, 0x0E, 0x0C },
                new byte[] { 0x05, 0x05, 0x02, 0x1A, 0xF8, 0x05, 0x01, 0x28, 0x0B, 0xB8 }))));

            Assert.Equal(new[] { "PTO Status[10]", "Manual Trans[10]", "Timing Advance[10]", "Engine RPM[10]" }, pids.Select(pid => pid.name));
            Assert.Equal(new[] { 1, 0 }, pids[1].values);
            // Timing advance bytes 0x02 and 0x28 are 2 and 40; half of each, minus 64, gives -63
            // and -44.
            Assert.Equal(new[] { -63, -44 }, pids[2].values);
            Assert.Equal(new[] { 1726, 750 }, pids[3].values);
        }

        [Fact]
        public void Pid01ReadsMilAndDtcCountFromByteA()
        {
            // PID 0x01 takes four bytes, of which only byte A is checked, so each sample is six
            // bytes.
            var pids = Read(Convert(Lcm(0, 3, (0x10, new byte[] { 0x01, 0x0C },
                new byte[] { 0x82, 0x11, 0x22, 0x33, 0x1A, 0xF8, 0x03, 0x11, 0x22, 0x33, 0x0B, 0xB8, 0x85, 0x11, 0x22, 0x33, 0x00, 0x28 }))));

            Assert.Equal(new[] { "MIL[10]", "DTC Count[10]", "Engine RPM[10]" }, pids.Select(pid => pid.name));
            // Byte A 0x82 has its top bit set and 2 in its low seven bits, giving MIL 1 and count
            // 2; 0x03 gives 0 and 3; 0x85 gives 1 and 5.
            Assert.Equal(new[] { 1, 0, 1 }, pids[0].values);
            Assert.Equal(new[] { 2, 3, 5 }, pids[1].values);
            Assert.Equal(new[] { 1726, 750, 10 }, pids[2].values);
        }

        [Fact]
        public void ShortRecordingIsConvertedAndItsErrorShownInNotepad()
        {
            string errors = Path.Combine(ProgramRunner.BinDir, "ErrorMessage.txt");
            using (var folder = new TempFolder())
            {
                // A copy of the argument-recording program named notepad.exe sits in the
                // converter's working directory; the test expects a .args file beside it once the
                // converter starts it.
                string notepad = folder.File("notepad.exe", File.ReadAllBytes(Path.Combine(ProgramRunner.BinDir, "RecordArgs.exe")));

                // The header claims three samples, but the frames hold only two, each being two
                // RPM bytes.
                var pids = Read(Convert(Lcm(0, 3, (0x10, new byte[] { 0x0C }, new byte[] { 0x1A, 0xF8, 0x0B, 0xB8 })), folder));

                // The missing third sample comes out as 0, while the two present samples are still
                // converted.
                Assert.Equal(new[] { 1726, 750, 0 }, pids[0].values);
                Assert.Contains("LCM Movie Data is less than Sample Count", File.ReadAllText(errors));
                Assert.True(ProgramRunner.WaitFor(() => File.Exists(notepad + ".args"), 10));
                // ErrorMessage.txt lives in the shared output folder, so it is removed to keep a
                // later run from finding this message.
                File.Delete(errors);
            }
        }
    }
}
