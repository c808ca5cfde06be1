/*
 * Checks that UserControlAIWithMove steers a CharacterPuppet toward the start position it is
 * given. It also checks that the move stops once the walker is within the stopping threshold.
 */
using RootMotion.Demos;
using UnityEngine;
using Xunit;

namespace ParkingMania2.Tests
{
    public class RootMotionDemosTests
    {
        [Fact]
        public void AiWalkerHeadsToItsStartPositionAndStopsNearIt()
        {
            var go = new GameObject("Walker");
            go.transform.position = new Vector3(10f, 0f, 10f);
            var puppet = go.AddComponent<CharacterPuppet>();
            var ai = go.AddComponent<UserControlAIWithMove>();
            ai.CharacterPuppet = puppet;
            var target = new Vector3(11f, 0f, 14f);
            // The target is 1 unit across and 4 ahead of the walker, a distance of about 4.1.
            ai.SetAccelerationAndStartPosition(1f, target);

            PlayerLoop.RunFrames(2);
            // After two frames the move vector must point at the target to within one degree and
            // have a meaningful size.
            Assert.True(Vector3.Angle(ai.state.move, target - go.transform.position) < 1f);
            Assert.True(ai.state.move.magnitude > 0.5f);

            PlayerLoop.RunFrames(300);
            // 300 frames is enough to reach the target. Once there, the move must be exactly zero,
            // not just small.
            Assert.True(Vector3.Distance(go.transform.position, target) < ai.stoppingThreshold);
            Assert.Equal(Vector3.zero, ai.state.move);
            Object.Destroy(go);
        }
    }
}
