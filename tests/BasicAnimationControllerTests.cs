/*
 * xUnit tests for BasicAnimationController on a hero with a 1 s attack clip and a 2 s idle clip,
 * where the attack keys are swing at 0.2 and hit and shake both at 0.5. Each test drives time with
 * GameObject.RunFrame, which calls Update before it advances playing clips. The tests check
 * request timing, the order of key and end callbacks, callback removal, error logging, and the
 * length, speed and time queries.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using xGameData.Animation;
using xGameEngine.GameObjectController.AnimationController;

namespace xGame.Tests
{
	public class BasicAnimationControllerTests : System.IDisposable
	{
		private GameObject m_hero = new GameObject("hero");
		private BasicAnimationController m_controller;
		private List<string> m_log = new List<string>();

		/// <summary>
		/// xUnit builds a new instance per test, so each test starts with a fresh hero and an empty
		/// log; Dispose destroys the hero, which removes it from the stub's live list.
		/// </summary>
		public BasicAnimationControllerTests()
		{
			Animation anim = m_hero.AddComponent<Animation>();
			anim.AddClip(new AnimationClip { name = "attack", length = 1f }, "attack");
			anim.AddClip(new AnimationClip { name = "idle", length = 2f }, "idle");
			m_controller = m_hero.AddComponent<BasicAnimationController>();
			AnimationKeyData keys = new AnimationKeyData { AnimName = "attack" };
			keys.KeyInfos.Add(new AnimationKeyInfo { Percent = 0.5f, KeyName = "hit" });
			keys.KeyInfos.Add(new AnimationKeyInfo { Percent = 0.2f, KeyName = "swing" });
			// Shares 0.5 with hit; keys at the same percent fire in list order, hit then shake.
			keys.KeyInfos.Add(new AnimationKeyInfo { Percent = 0.5f, KeyName = "shake" });
			m_controller.KeyData.Add(keys);
			m_controller.RegisterKeyEvent("attack", _OnKey);
			m_controller.RegisterKeyEndEvent("attack", _OnEnd);
		}

		public void Dispose()
		{
			Object.Destroy(m_hero);
		}

		private void _OnKey(AnimationKeyInfo info)
		{
			m_log.Add(info.KeyName);
		}

		private void _OnEnd(string strAnimName)
		{
			m_log.Add("end:" + strAnimName);
		}

		[Fact]
		public void RequestsRunAtTheNextFrame()
		{
			m_controller.Play("attack");
			Assert.False(m_controller.IsPlaying("attack"));
			GameObject.RunFrame(0.25f);
			Assert.True(m_controller.IsPlaying("attack"));
			m_controller.Play("attack");
			GameObject.RunFrame(0.25f);
			// The first frame applies Play and advances 0.25; the second Play does not rewind, so
			// time is 0.25 + 0.25 = 0.5.
			Assert.Equal(0.5f, m_controller.CurTime());
			m_controller.CrossFade("idle");
			GameObject.RunFrame(0f);
			Assert.True(m_controller.IsPlaying("idle") && !m_controller.IsPlaying("attack"));
			m_controller.Stop("idle");
			// Stop is also a request: idle keeps playing until the next frame.
			Assert.True(m_controller.IsPlaying("idle"));
			GameObject.RunFrame(0f);
			Assert.False(m_controller.IsPlaying("idle"));
			m_controller.Play("attack");
			GameObject.RunFrame(0f);
			m_controller.Stop();
			GameObject.RunFrame(0f);
			Assert.False(m_controller.IsPlaying("attack"));
		}

		[Fact]
		public void KeysFireInPercentOrderOncePerPassThenTheEnd()
		{
			m_controller.Play("attack");
			GameObject.RunFrame(0.25f);
			// Stopping a clip that is not playing leaves the playing clip's events.
			m_controller.Stop("idle");
			GameObject.RunFrame(0.5f);
			GameObject.RunFrame(0.25f);
			// Time reaches 1.0 after the third frame (0.25 + 0.5 + 0.25); the zero-length frames
			// give further Updates at that time without moving it.
			GameObject.RunFrame(0f);
			GameObject.RunFrame(0f);
			Assert.Equal(new[] { "swing", "hit", "shake", "end:attack" }, m_log);
		}

		[Fact]
		public void OneFrameAcrossTheEndFiresSkippedLoopsAndOneEnd()
		{
			m_controller.Play("attack");
			GameObject.RunFrame(0.25f);
			// One 2 s step carries time from 0.25 to 2.25, past two loop ends, yet the expected
			// log holds a single end callback.
			GameObject.RunFrame(2f);
			GameObject.RunFrame(0f);
			Assert.Equal(new[] { "swing", "end:attack", "swing", "hit", "shake", "hit", "shake", "swing" }, m_log);
		}

		[Fact]
		public void RemovedCallbacksAreNotCalled()
		{
			m_controller.UnregisterKeyEvent("attack", _OnKey);
			m_controller.UnregisterKeyEndEvent("attack", _OnEnd);
			m_controller.Play("attack");
			GameObject.RunFrame(0.25f);
			GameObject.RunFrame(1f);
			m_controller.RegisterKeyEvent("attack", _OnKey);
			m_controller.RegisterKeyEndEvent("attack", _OnEnd);
			m_controller.ClearAllCallbacks();
			GameObject.RunFrame(1f);
			GameObject.RunFrame(0f);
			Assert.Empty(m_log);
		}

		[Fact]
		public void BadRequestsAreRefusedWithALog()
		{
			StringWriter log = new StringWriter();
			System.IO.TextWriter console = System.Console.Out;
			// The stub's Debug.LogError writes to Console, so redirecting Console.Out captures the
			// error lines; carriage returns are stripped before comparing.
			System.Console.SetOut(log);
			m_controller.RegisterKeyEvent("", _OnKey);
			m_controller.RegisterKeyEndEvent("idle", null);
			// bare has no Animation component; the test expects one empty anim error from its
			// calls and the controller left disabled.
			BasicAnimationController bare = new GameObject("bare").AddComponent<BasicAnimationController>();
			bare.Play("attack");
			GameObject.RunFrame(0f);
			bare.RegisterKeyEvent("attack", _OnKey);
			System.Console.SetOut(console);
			Assert.False(bare.enabled);
			Assert.Equal("Error: empty param\nError: empty param\nError: empty anim\n", log.ToString().Replace("\r", ""));
		}

		[Fact]
		public void QueriesAnswerFromTheAnimation()
		{
			Assert.True(m_controller.HasAnimation("idle") && !m_controller.HasAnimation("run"));
			Assert.Equal(2f, m_controller.GetAnimationLength("idle"));
			Assert.Equal(-1f, m_controller.GetAnimationLength("run"));
			m_controller.SetAnimationSpeed("idle", 2f);
			Assert.Equal(2f, m_controller.GetAnimationSpeed("idle"));
			m_controller.Play("idle");
			GameObject.RunFrame(0.5f);
			// At speed 2, a 0.5 s frame adds 1.0 s to idle's time, and 1.0 over the 2 s length
			// gives 0.5 normalized.
			Assert.Equal(1f, m_controller.CurTime());
			Assert.Equal(0.5f, m_controller.CurNormlizedTime());
		}
	}
}
