using System;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Entities;

namespace CalraVia.IRSplit.Compiling
{
    // Tale compilatore produce un chunk "CapabilitiesChunk" per il database usato sul firmware embedded.
    // Ogni AC Unit usa questo chunk per capire quali funzionalità sono abilitate.

    internal class CapabilitiesCompiler
    {
        /// <summary>
        /// The chunk starts with one modes bitmask byte, then 4 bytes for each enabled mode in enum
        /// order.
        /// </summary>
        public MemoryChunk Compile(ModeCapabilities modeCapabilities)
        {
            // la somma dei bit modes deve quadrare con il numero di capabilitychunks inseriti e distinguibili
            CapabilityChunk retChunk = new CapabilityChunk();

            // l'array di modeids
            Array modeIdValues = Enum.GetValues(typeof (eModeId));

            int modeBits = 0;
            retChunk.Add("Modes", (byte)0);
            foreach (int modeValue in modeIdValues)
            {
                eModeId modeId = (eModeId)modeValue;
                ModeCapability capability = modeCapabilities[modeId];

                if (capability.IsEnabled)
                {
                    // The bit position equals the enum value, so values above 7 are lost when the
                    // mask is cast to a byte.
                    modeBits |= (1 << modeValue); // setta il bit in posizione uguale al enum value corrente

                    byte[] bytes = _CompileCapability(capability);
                    retChunk.Add("Capability " + modeId, bytes);
                }
                // The modes byte is rewritten on every iteration; only the final value matters.
                retChunk.SetModesByte((byte)modeBits);
            }

            return (retChunk);
        }

        private byte[] _CompileCapability(ModeCapability capability)
        {
            // Bytes: mode ID, feature flags (bit 0 setpoint through bit 7 medium fan), then the
            // lowest and highest temperatures in half degrees.
            byte[] result = new byte[4]
                            {
                                (byte)capability.Id,
                                (byte) (
                                ProjectCompiler.BitValue(capability.TemperatureSetpointAvailable, 0) |
                                ProjectCompiler.BitValue(capability.HalfDegree, 1) |
                                ProjectCompiler.BitValue(capability.FanAutoAvailable, 2) |
                                ProjectCompiler.BitValue(capability.FanSlowSpeedAvailable, 3) |
                                ProjectCompiler.BitValue(capability.FanHighSpeedAvailable, 4)|
                                ProjectCompiler.BitValue(capability.FanSilentAvailable, 5) |
                                ProjectCompiler.BitValue(capability.SwingAvailable, 6) |
                                ProjectCompiler.BitValue(capability.FanMediumAvailable, 7)
                                ),
                                ProjectCompiler.HalfDegreeCoding(capability.LowestTemperature),
                                ProjectCompiler.HalfDegreeCoding(capability.HighestTemperature)
                            };

            return (result);
        }
    }
}
