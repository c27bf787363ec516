// Stand-in for the device maker's XmasCE.OS.IPC: named shared memory, here a memory-mapped file
// of that name in the temp folder, so that another process can read it.
using System.IO;
using System.IO.MemoryMappedFiles;

namespace XmasCE.OS.IPC
{
    public class MemoryMappedFile
    {
        internal readonly System.IO.MemoryMappedFiles.MemoryMappedFile Mapping;

        public MemoryMappedFile(string name, int size)
        {
            Mapping = System.IO.MemoryMappedFiles.MemoryMappedFile.CreateFromFile(
                Path.Combine(Path.GetTempPath(), name), FileMode.OpenOrCreate, null, size);
        }
    }

    public class MemoryMappedWriter
    {
        private readonly MemoryMappedViewAccessor view;

        public MemoryMappedWriter(MemoryMappedFile file, int offset, int size)
        {
            view = file.Mapping.CreateViewAccessor(offset, size);
        }

        public void Write(byte[] data)
        {
            view.WriteArray(0, data, 0, data.Length);
            view.Flush();
        }
    }
}
