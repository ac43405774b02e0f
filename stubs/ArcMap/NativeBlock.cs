// Stand-in for the host application's native memory: the blocks its native side hands the add-in framework.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ArcMap
{
    /// <summary>
    /// A zeroed native block below 2 GiB, as the host's native side hands one to the framework, which
    /// keeps pointers and GCHandle values in 32-bit ints. Mapped with libc mmap and a low address hint.
    /// </summary>
    public sealed unsafe class NativeBlock : IDisposable
    {
        private const int PROT_READ_WRITE = 3;
        private const int MAP_PRIVATE_ANONYMOUS = 0x22;
        private const int SIZE = 0x10000;
        private static long s_lHint = 0x10000000;
        private readonly List<GCHandle> m_aHandles = new List<GCHandle>();
        private int m_iFree = SIZE / 2;
        public readonly byte* P;

        [DllImport("libc")]
        private static extern IntPtr mmap(IntPtr pAddr, UIntPtr nLength, int iProt, int iFlags, int iFd, IntPtr iOffset);

        [DllImport("libc")]
        private static extern int munmap(IntPtr pAddr, UIntPtr nLength);

        public NativeBlock()
        {
            for (; s_lHint < 0x7FFF0000L; s_lHint += SIZE)
            {
                IntPtr p = mmap(new IntPtr(s_lHint), (UIntPtr)SIZE, PROT_READ_WRITE, MAP_PRIVATE_ANONYMOUS, -1, IntPtr.Zero);
                if (p.ToInt64() > 0 && p.ToInt64() + SIZE <= 0x80000000L)
                {
                    P = (byte*)p;
                    s_lHint += SIZE;
                    return;
                }
                if (p.ToInt64() != -1)
                {
                    munmap(p, (UIntPtr)SIZE);
                }
            }
            throw new OutOfMemoryException("no native block below 2 GiB");
        }

        /// <summary>
        /// Puts a new GCHandle to target (null for an empty one) into the slot at iOffset.
        /// </summary>
        public void Slot(int iOffset, object pTarget)
        {
            GCHandle h = GCHandle.Alloc(pTarget);
            m_aHandles.Add(h);
            *(int*)(P + iOffset) = checked((int)GCHandle.ToIntPtr(h).ToInt64());
        }

        /// <summary>
        /// Writes s as a native text of 28 bytes at iOffset: the characters inline at 4 while fewer than 8 (capacity 7
        /// at 24), else in the block's upper half with their pointer at 4; the length at 20.
        /// </summary>
        public void Text(int iOffset, string s)
        {
            char* pChars = (char*)(P + iOffset + 4);
            int iCapacity = 7;
            if (s.Length > iCapacity)
            {
                pChars = (char*)(P + m_iFree);
                iCapacity = s.Length;
                m_iFree += (s.Length + 1) * 2;
                *(int*)(P + iOffset + 4) = checked((int)(long)pChars);
            }
            for (int i = 0; i < s.Length; i++)
            {
                pChars[i] = s[i];
            }
            pChars[s.Length] = '\0';
            *(int*)(P + iOffset + 20) = s.Length;
            *(int*)(P + iOffset + 24) = iCapacity;
        }

        public object Target(int iOffset)
        {
            return GCHandle.FromIntPtr(new IntPtr(*(int*)(P + iOffset))).Target;
        }

        public void Dispose()
        {
            foreach (GCHandle h in m_aHandles)
            {
                h.Free();
            }
            munmap((IntPtr)P, (UIntPtr)SIZE);
        }
    }
}
