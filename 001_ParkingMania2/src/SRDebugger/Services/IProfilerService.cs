/*
 * Profiler service: average and last frame time, plus a circular buffer of ProfilerFrame samples.
 */
namespace SRDebugger.Services
{
    public interface IProfilerService
    {
        float AverageFrameTime { get; }

        float LastFrameTime { get; }

        CircularBuffer.CircularBuffer<ProfilerFrame> FrameBuffer { get; }
    }
}
