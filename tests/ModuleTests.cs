using RenvaTra.Modules.AudioModules;
using UnityEngine;
using Xunit;

namespace Ants.Tests
{
    public class ModuleTests : WorldTest
    {
        IAudioProvider audio;

        public ModuleTests()
        {
            Build.Modules();
        }

        void LoadAudio()
        {
            Build.Load<AudioModule>();
            audio = AudioModule.AudioProvider;
        }

        [Fact]
        public void AudioPlaysPausesResumesAndStopsByName()
        {
            LoadAudio();
            Assert.True(audio.Play("ButtonClick"));
            Assert.True(audio.PlaySingleInstance("Music"));
            StandIn.Frames(30);
            Assert.Equal(0.5f, audio.GetSingleInstanceTime("Music"), 3);
            Assert.True(audio.Pause("Music"));
            StandIn.Frames(30);
            Assert.False(audio.IsInstancePlaying("Music"));
            Assert.True(audio.Resume("Music"));
            StandIn.Frames(30);
            Assert.Equal(1f, audio.GetSingleInstanceTime("Music"), 3);
            Assert.True(audio.Stop("Music"));
            Assert.False(audio.IsInstancePlaying("Music"));
            Assert.True(audio.IsInstancePlaying("ButtonClick"));
            Assert.False(audio.Play("Unknown"));
            Assert.False(audio.Stop("Unknown"));
        }

        [Fact]
        public void SingleInstanceRestartsOnlyOnInterruptAndEndsWithItsClip()
        {
            LoadAudio();
            audio.PlaySingleInstance("Music");
            StandIn.Frames(30);
            audio.PlaySingleInstance("Music");
            Assert.Equal(0.5f, audio.GetSingleInstanceTime("Music"), 3);
            audio.PlaySingleInstance("Music", true, 0f, 0.25f);
            Assert.Equal(0.25f, audio.GetSingleInstanceTime("Music"), 3);
            StandIn.Frames(120);
            Assert.False(audio.IsInstancePlaying("Music"));
            audio.PlaySingleInstance("Music");
            Assert.True(audio.IsInstancePlaying("Music"));
        }

        [Fact]
        public void FadesScheduleAndPoolReuse()
        {
            LoadAudio();
            audio.Play("ButtonClick");
            StandIn.Frames(130);
            audio.Play("Voice", 1f);
            Assert.Single(Object.FindObjectsOfType(typeof(AudioObject)));
            StandIn.Frames(30);
            audio.Stop("Voice", 1f);
            StandIn.Frames(59);
            Assert.True(audio.IsInstancePlaying("Voice"));
            StandIn.Frames(2);
            Assert.False(audio.IsInstancePlaying("Voice"));
            audio.PlayScheduled("Music", AudioSettings.dspTime + 0.5);
            StandIn.Frames(29);
            Assert.False(audio.IsInstancePlaying("Music"));
            StandIn.Frames(2);
            Assert.True(audio.IsInstancePlaying("Music"));
        }
    }
}
