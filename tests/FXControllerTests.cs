/*
 * Tests drive FXController through its public calls against a hero object whose hand bone sits one
 * unit above it. They check where each effect lands, when a play is refused, how timed, looping
 * and switched-off effects end, and that stopped actors are handed out again. Each test plays
 * effects by ID through _Play, which shares one audio source, then advances time with Update and
 * checks the returned FXActor's state and game object.
 */
using UnityEngine;
using Xunit;
using xGameData.FX;
using xGameEngine.FX;
using xGameUtility;

// The stand-in's scene and the singletons are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace xGame.Tests
{
	public class FXControllerTests
	{
		/// <summary>
		/// Records the name passed to OnHUDTextEffect; the method is private, so the controller
		/// must reach it by name for the HUD text test to pass.
		/// </summary>
		public class HUDTextReceiver : MonoBehaviour
		{
			public string m_strName;

			private void OnHUDTextEffect(string strName)
			{
				m_strName = strName;
			}
		}

		/// <summary>
		/// xUnit builds a new instance of this class for each test, so every test gets its own
		/// controller, hero and hand.
		/// </summary>
		private FXController m_fx = new FXController();
		private GameObject m_hero = new GameObject("hero");
		private Transform m_hand = new GameObject("Bip_RHand").transform;
		private AudioSource m_voice;

		public FXControllerTests()
		{
			// Hero at (2,0,3) plus the hand's local (0,1,0) gives the hand a world position of
			// (2,1,3), which the unbound-effect test expects.
			m_hero.transform.position = new Vector3(2f, 0f, 3f);
			m_hand.parent = m_hero.transform;
			m_hand.localPosition = new Vector3(0f, 1f, 0f);
			m_voice = m_hero.AddComponent<AudioSource>();
		}

		private FXActor _Play(int iID, Transform target)
		{
			// Only the target and audio source are set; loc is left as obtained, so the effect's
			// placement comes from the target.
			FXParam param = TPoolClass<FXParam>.Get();
			param.targetTrans = target;
			param.audioSource = m_voice;
			float playTime;
			return m_fx.PlayEffect(iID, param, out playTime);
		}

		[Fact]
		public void BoundEffectFollowsTheBoneAndStartsItsSound()
		{
			FXActor actor = _Play(1001, m_hero.transform);
			Assert.Same(m_hand, actor.gameObject.transform.parent);
			Assert.Equal(Vector3.zero, actor.gameObject.transform.localPosition);
			Assert.True(m_voice.isPlaying);
		}

		[Fact]
		public void UnboundEffectIsPlacedAtTheBoneOrAtATargetWithoutIt()
		{
			FXActor actor = _Play(1002, m_hero.transform);
			Assert.Null(actor.gameObject.transform.parent);
			// The effect sits at the hand's world position but has no parent, so it does not move
			// with the bone afterwards.
			Assert.Equal(new Vector3(2f, 1f, 3f), actor.gameObject.transform.position);
			GameObject bare = new GameObject("bare");
			bare.transform.position = new Vector3(7f, 0f, 0f);
			// A target with no Bip_RHand child gets the effect at its own position.
			Assert.Equal(bare.transform.position, _Play(1002, bare.transform).gameObject.transform.position);
		}

		[Fact]
		public void GroundEffectPlaysAtTheTargetOrAtLocWithoutOne()
		{
			Assert.Equal(m_hero.transform.position, _Play(1003, m_hero.transform).gameObject.transform.position);
			FXParam param = TPoolClass<FXParam>.Get();
			param.loc = new Vector3(9f, 0f, -1f);
			float playTime;
			Assert.Equal(new Vector3(9f, 0f, -1f), m_fx.PlayEffect(1003, param, out playTime).gameObject.transform.position);
		}

		[Fact]
		public void HUDTextReachesTheTargetAndSpawnsNothing()
		{
			HUDTextReceiver receiver = m_hero.AddComponent<HUDTextReceiver>();
			// A HUD text play spawns no actor, so null here means success, not refusal.
			Assert.Null(_Play(1004, m_hero.transform));
			Assert.Equal("crit_text", receiver.m_strName);
		}

		[Fact]
		public void PlaysThatBreakARuleAreRefused()
		{
			float playTime;
			Assert.Null(_Play(9999, m_hero.transform));
			Assert.Null(m_fx.PlayEffect(1001, null, out playTime));
			Assert.Null(_Play(1001, null));
			Assert.Null(_Play(1004, null));
			// 1006 is refused at the default FXBaddish and accepted once FXBaddish is raised to
			// HIGH.
			Assert.Null(_Play(1006, m_hero.transform));
			m_fx.FXBaddish = FXData.FXBadd.HIGH;
			Assert.NotNull(_Play(1006, m_hero.transform));
			Assert.Equal("Dummy_ground", m_fx.GetData(1003).BindNodeName);
		}

		[Fact]
		public void TimedEffectEndsAfterItsPlayTimeAndItsActorIsReused()
		{
			FXActor actor = _Play(1001, m_hero.transform);
			GameObject obj = actor.gameObject;
			// The effect is alive after 1 s and stopped after 1.6 s in total, so the play time of
			// 1001 is above 1 and at most 1.6.
			m_fx.Update(1f);
			Assert.Equal(FXActor.EFXState.FX_ACTOR_STATE_ALIVE, actor.State);
			m_fx.Update(0.6f);
			Assert.Equal(FXActor.EFXState.FX_ACTOR_STATE_STOP, actor.State);
			// Unity's overloaded equality makes a destroyed object compare equal to null, which a
			// plain reference check would miss.
			Assert.True(obj == null);
			Assert.False(m_voice.isPlaying);
			// The stopped actor is returned by the next play of the same ID.
			Assert.Same(actor, _Play(1001, m_hero.transform));
		}

		[Fact]
		public void SameEffectPlaysTwiceAtOnce()
		{
			FXActor first = _Play(1002, m_hero.transform);
			FXActor second = _Play(1002, m_hero.transform);
			m_fx.Update(0.1f);
			// Overlapping plays of one ID need separate actors and objects.
			Assert.NotSame(first, second);
			Assert.True(first.gameObject != null && second.gameObject != null);
		}

		[Fact]
		public void LoopingEffectLivesUntilRemoved()
		{
			FXActor actor = _Play(1005, m_hero.transform);
			// One hundred seconds of updates do not end a looping effect.
			for(int i = 0; i < 100; i++)
				m_fx.Update(1f);
			Assert.Equal(FXActor.EFXState.FX_ACTOR_STATE_ALIVE, actor.State);
			m_fx.RemoveLoopEffect(actor);
			Assert.Equal(FXActor.EFXState.FX_ACTOR_STATE_STOP, actor.State);
			Assert.Null(actor.gameObject);
		}

		[Fact]
		public void EffectSwitchedOffElsewhereStopsAtTheNextUpdate()
		{
			FXActor actor = _Play(1005, m_hero.transform);
			actor.gameObject.SetActive(false);
			m_fx.Update(0.1f);
			Assert.Equal(FXActor.EFXState.FX_ACTOR_STATE_STOP, actor.State);
			// Removing it again does not put it in its pool twice.
			m_fx.RemoveLoopEffect(actor);
			// The first play reuses the actor and the second gets a new one, which shows the actor
			// went into its pool only once.
			Assert.Same(actor, _Play(1005, m_hero.transform));
			Assert.NotSame(actor, _Play(1005, m_hero.transform));
		}

		[Fact]
		public void DisposeEndsEveryEffect()
		{
			FXActor looping = _Play(1005, m_hero.transform);
			FXActor timed = _Play(1001, m_hero.transform);
			m_fx.Dispose();
			Assert.Equal(FXActor.EFXState.FX_ACTOR_STATE_STOP, looping.State);
			Assert.Equal(FXActor.EFXState.FX_ACTOR_STATE_STOP, timed.State);
			Assert.False(m_voice.isPlaying);
		}

		[Fact]
		public void ActorAlonePlaysStopsAndClones()
		{
			FXActor actor = new FXActor(1002, "Effects/fx_hit_spark", new Vector3(1f, 0f, 0f));
			// With no controller involved, the actor is placed at the position given to its
			// constructor; Play returns false for Effects/missing.
			Assert.True(actor.Play(0.5f, false));
			Assert.Equal(new Vector3(1f, 0f, 0f), actor.gameObject.transform.position);
			actor.Update(0.5f);
			Assert.Equal(FXActor.EFXState.FX_ACTOR_STATE_STOP, actor.State);
			FXActor clone = actor.Clone();
			// The clone keeps the ID and can play even though the actor it was cloned from has
			// stopped.
			Assert.True(clone.Play(-1f, true) && clone.ID == 1002 && clone.gameObject != null);
			Assert.False(new FXActor(1, "Effects/missing", Vector3.zero).Play(1f, false));
		}
	}
}
