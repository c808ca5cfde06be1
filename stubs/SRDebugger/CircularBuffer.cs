// Stand-in for SRF's CircularBuffer: only named by the tree's IProfilerService; the profiler is
// not part of the stand-in.
namespace CircularBuffer
{
    public class CircularBuffer<T>
    {
    }
}
