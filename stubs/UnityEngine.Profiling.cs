// Unityエンジンの素朴な代用品（stand-in）。本物のUnityではない。
// .NETランタイム自身のメモリー値を返す。
using System;

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        public static long GetMonoHeapSizeLong()
        {
            // Reports .NET GC figures here, not Unity's Mono heap.
            return Math.Max(GC.GetGCMemoryInfo().TotalCommittedBytes, GC.GetTotalMemory(false));
        }

        public static long GetMonoUsedSizeLong()
        {
            return GC.GetTotalMemory(false);
        }

        public static long GetTotalAllocatedMemoryLong()
        {
            return GC.GetTotalAllocatedBytes();
        }
    }
}
