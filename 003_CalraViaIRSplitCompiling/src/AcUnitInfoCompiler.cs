/*
 * Builds the AC unit info chunk from the project's model. It writes a one-byte entry count, then
 * the brand, the model name and the GUID text, each as UTF-8 bytes with a trailing zero.
 */
using System.Text;
using CalraVia.IRSplit.Entities;

namespace CalraVia.IRSplit.Compiling
{
    internal class AcUnitInfoCompiler
    {
        public MemoryChunk Compile(Project prj)
        {
            AcUnitInfoChunk chunk = new AcUnitInfoChunk();

            chunk.Add("Number Of Entries", (byte)2);
            chunk.Add("Manufacturer", AcUnitInfoCompiler.CompileString(prj.Model.BrandName));
            chunk.Add("Model Name", AcUnitInfoCompiler.CompileString(prj.Model.Name));
            chunk.Add("Model Guid", AcUnitInfoCompiler.CompileString(prj.Model.GUID.ToString()));

            return chunk;
        }
        
        public static byte[] CompileString(string str)
        {
            // The appended "\0" encodes as a single zero byte, so "AB" is written as 41 42 00.
            str += "\0";
            UTF8Encoding encoding = new UTF8Encoding();
            return encoding.GetBytes(str);
        }
    }
}
