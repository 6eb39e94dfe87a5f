/*
 * Builds projects from wave forms and compiles each one with ProjectCompiler into a Memory image.
 * Each test checks the image through its log, a tree of LogInfo chunks whose fields carry hex
 * strings. The helpers at the end find chunks and fields by name and read them as numbers in the
 * host's byte order. They also follow a scenario reference through the stream descriptor table to
 * the chunk at that address. Each test first injects a fresh database copy, and MemoryValidator
 * rechecks the image where it is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalraVia.IRSplit.Compiling;
using CalraVia.IRSplit.Entities;
using Xunit;

namespace CalraVia.IRSplit.Tests.Entities
{
    /// <summary>
    /// A project compiled into the device's memory image.
    /// </summary>
    [Collection("Database")]
    public class CompilerJobTests
    {
        /// <summary>
        /// Passed unchanged as the last Compile argument in every test.
        /// </summary>
        const int k_clusterThreshold = 20;

        [Fact]
        public void Compile_DatabaseProject_ImageHoldsWavesScenarioIndexAndEncoding()
        {
            // The fresh copy holds no brands, so the repository starts from an empty store.
            TestDatabase.InjectFresh();
            Model model = EntityRepository.Instance.AddBrand("Acme", eDatabaseType.CalraViaPersonal).AddModel("AC-100");
            var offTags = new SearchTags();
            offTags.AddTag(eTagTypeId.Power, (int)ePowerState.Off);
            // The Off wave carries only a power tag, while the two cool waves get full tag sets
            // from CoolTags. All three are built from the durations 560, 1690, 4500 and 9000,
            // which is why four symbols are expected.
            model.AddWaveForm(model.CreateNewWaveForm(38000, DatabaseJobTests.Segments(9000, 4500, 560, 560, 1690), offTags));
            WaveForm cool = model.CreateNewWaveForm(38000, DatabaseJobTests.Segments(9000, 4500, 560, 1690, 560), DatabaseJobTests.CoolTags(22.5m, eFanSpeed.High));
            model.AddWaveForm(cool);
            model.AddWaveForm(model.CreateNewWaveForm(38000, DatabaseJobTests.Segments(9000, 4500, 1690, 560, 560), DatabaseJobTests.CoolTags(24m, eFanSpeed.Low)));
            var project = new DatabaseProject("Office", model, false);
            // Scenario 1 points at the cool wave, and the assertion on Wave ID below follows this
            // reference through the image.
            project.GetScenario(1).WaveForm = cool;

            Memory memory = new ProjectCompiler().Compile(project, !project.UseScenarios, k_clusterThreshold);

            LogInfo log = memory.GetLog();
            Assert.Equal(3, Chunks(log, "WaveForm").Count());
            LogInfo encoding = Chunks(log, "IrEncodingDesc").Single();
            // The 38000 carrier is expected as 3800 in the image.
            Assert.Equal((ushort)3800, UShort(encoding, "Carrier Frequency"));
            // 560, 1690, 4500 and 9000 microseconds, in units of 10 microseconds.
            Assert.Equal(new ushort[] { 56, 169, 450, 900 }, UShorts(Field(encoding, "Symbols")));
            LogInfo scenarios = Chunks(log, "ScenarioTable").Single();
            Assert.Equal("01", Field(scenarios, "Count").HexValue);
            Assert.Equal("01", Field(scenarios, "Scenario 0 Code").HexValue);
            // The scenario's WaveForm field holds a stream descriptor table index. ChunkAddress
            // turns it into an address, ChunkAt finds the chunk there, and that chunk's Wave ID
            // must be the cool wave's id.
            Assert.Equal((uint)cool.Id, UInt(ChunkAt(log, ChunkAddress(log, UInt(scenarios, "Scenario 0 WaveForm"))), "Wave ID"));
            LogInfo index = Chunks(log, "IndexRootTable").Single();
            Assert.Equal(2u, UInt(index, "Count"));
            // The setpoints are sorted before comparing, so the order of entries in the index
            // table does not matter.
            Assert.Equal(new[] { "2D", "30" }, new[] { Field(index, "Index 0 Setpoint").HexValue, Field(index, "Index 1 Setpoint").HexValue }.OrderBy(s => s));
            Assert.Contains("Capability " + eModeId.Cool, Chunks(log, "CapabilityTable").Single().Fields.Select(f => f.Name));

            var validator = new MemoryValidator(memory);
            validator.Validate();
            Assert.True(validator.IsValid);
            Assert.Equal(4, validator.ActualSymbolCount);
            // The size the validator measures by walking the image must equal the number of bytes
            // GetBytes returns.
            Assert.Equal(memory.GetBytes().Count, validator.ActualMemorySize);
        }

        [Fact]
        public void Compile_StandaloneProject_ImageHoldsWavesAndUnitInfoWithoutIndex()
        {
            TestDatabase.InjectFresh();
            var project = new StandaloneProject("Home", "Polar", "P-7");
            IModel model = project.Model;
            // The durations 3000, 1000, 500, 500 here and 3000, 1000, 1000, 500 below reduce to
            // the distinct values 500, 1000 and 3000, hence the three symbols expected at the end.
            WaveForm first = model.CreateNewWaveForm(36000, DatabaseJobTests.Segments(3000, 1000, 500, 500), DatabaseJobTests.CoolTags(20m, eFanSpeed.Auto));
            model.AddWaveForm(first);
            model.AddWaveForm(model.CreateNewWaveForm(36000, DatabaseJobTests.Segments(3000, 1000, 1000, 500), DatabaseJobTests.CoolTags(21m, eFanSpeed.Auto)));
            project.GetScenario(1).WaveForm = first;

            Memory memory = new ProjectCompiler().Compile(project, !project.UseScenarios, k_clusterThreshold);

            LogInfo log = memory.GetLog();
            Assert.Equal(2, Chunks(log, "WaveForm").Count());
            // A standalone project compiles without an IndexRootTable chunk.
            Assert.Empty(Chunks(log, "IndexRootTable"));
            Assert.Equal((ushort)3600, UShort(Chunks(log, "IrEncodingDesc").Single(), "Carrier Frequency"));
            // The Manufacturer bytes decode as the brand name passed to StandaloneProject,
            // followed by a zero byte.
            Assert.Equal("Polar\0", Encoding.UTF8.GetString(Bytes(Field(Chunks(log, "AcUnitInfo").Single(), "Manufacturer"))));
            Assert.Equal("01", Field(Chunks(log, "ScenarioTable").Single(), "Count").HexValue);
            var validator = new MemoryValidator(memory);
            validator.Validate();
            Assert.True(validator.IsValid);
            Assert.Equal(3, validator.ActualSymbolCount);
        }

        [Fact]
        public void Compile_GapLongerThan65ms_KeepsItsDuration()
        {
            TestDatabase.InjectFresh();
            var project = new StandaloneProject("Home", "Polar", "P-7");
            // The last segment is the 70000 gap. It must reach the symbol table with its length
            // intact, and it sorts last among the symbols.
            WaveForm wave = project.Model.CreateNewWaveForm(38000, DatabaseJobTests.Segments(9000, 4500, 560, 70000), SearchTags.Empty);
            project.Model.AddWaveForm(wave);
            project.GetScenario(1).WaveForm = wave;

            Memory memory = new ProjectCompiler().Compile(project, !project.UseScenarios, k_clusterThreshold);

            // 70000 microseconds do not fit 16 bits, but 7000 tens of microseconds do.
            Assert.Equal(new ushort[] { 56, 450, 900, 7000 }, UShorts(Field(Chunks(memory.GetLog(), "IrEncodingDesc").Single(), "Symbols")));
        }

        static IEnumerable<LogInfo> Chunks(LogInfo log, string type)
        {
            // The log's top-level fields are its chunks; this returns the ones with the given
            // name, possibly none.
            return log.Fields.Where(chunk => chunk.Name == type);
        }

        static LogInfo Field(LogInfo chunk, string name)
        {
            // Single throws when the chunk has no field with that name or has several.
            return chunk.Fields.Single(field => field.Name == name);
        }

        static byte[] Bytes(LogInfo field)
        {
            string hex = field.HexValue;
            // Each pair of hex digits becomes one byte, so "0F0E" gives 0x0F and 0x0E. An odd
            // trailing digit is dropped by the integer division.
            return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
        }

        static ushort UShort(LogInfo chunk, string name)
        {
            // Reads the first two bytes in the host's byte order. On a little-endian host the hex
            // "D80E" gives 3800.
            return BitConverter.ToUInt16(Bytes(Field(chunk, name)), 0);
        }

        static uint UInt(LogInfo chunk, string name)
        {
            return BitConverter.ToUInt32(Bytes(Field(chunk, name)), 0);
        }

        static ushort[] UShorts(LogInfo field)
        {
            byte[] bytes = Bytes(field);
            // Splits the bytes into consecutive 2-byte values, so "3800A900" gives 56 and 169 on a
            // little-endian host.
            return Enumerable.Range(0, bytes.Length / 2).Select(i => BitConverter.ToUInt16(bytes, i * 2)).ToArray();
        }

        /// <summary>
        /// The address the stream descriptor table gives for the entry at the index.
        /// </summary>
        static uint ChunkAddress(LogInfo log, uint tableIndex)
        {
            // The field name is built from the index, so index 2 reads "Chunk2 Address".
            return UInt(Chunks(log, "StreamDescriptorTable").Single(), "Chunk" + tableIndex + " Address");
        }

        static LogInfo ChunkAt(LogInfo log, uint address)
        {
            // Exactly one chunk must start at the address, or Single throws.
            return log.Fields.Single(chunk => chunk.Address == address);
        }
    }
}
