/*
 * Drives the engine and game code by hand. It builds a hero with a hand bone, a voice AudioSource,
 * a HUD text receiver and an Animation with two clips, registers key and loop-end callbacks and
 * starts the attack clip. It then plays effects 1001 to 1005 and the unknown ID 9999 and prints
 * what each call returns. Finally it runs 22 frames of 0.1 s, calling GameObject.RunFrame before
 * fx.Update each time, reports each timed effect once when it stops, and removes the looping
 * effect by hand.
 */
using System;
using UnityEngine;
using xGameData.Animation;
using xGameEngine.FX;
using xGameEngine.GameObjectController.AnimationController;
using xGameUtility;

namespace xGameExample
{
	/// <summary>
	/// Does the engine's and the game's part: builds a character, plays a clip with key events and
	/// plays effects from configs/Fx/FXData, then runs frames through the engine stand-in.
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// Prints the HUD text effects that reach the character.
		/// </summary>
		public class HUDTextReceiver : MonoBehaviour
		{
			/// <summary>
			/// Private but still reached, because the stub's SendMessage finds methods by
			/// reflection with non-public binding, so HUD text messages sent to the hero land here.
			/// </summary>
			private void OnHUDTextEffect(string strName)
			{
				Console.WriteLine("  hero got OnHUDTextEffect(" + strName + ")");
			}
		}

		public static void Main()
		{
			GameObject hero = new GameObject("hero");
			hero.transform.position = new Vector3(2f, 0f, 3f);
			GameObject hand = new GameObject("Bip_RHand");
			hand.transform.parent = hero.transform;
			// With hero at (2, 0, 3) and unit scale, this local offset puts the hand's world
			// position at (2.5, 1.2, 3).
			hand.transform.localPosition = new Vector3(0.5f, 1.2f, 0f);
			AudioSource voice = hero.AddComponent<AudioSource>();
			hero.AddComponent<HUDTextReceiver>();

			Animation anim = hero.AddComponent<Animation>();
			anim.AddClip(new AnimationClip { name = "attack", length = 1f }, "attack");
			anim.AddClip(new AnimationClip { name = "idle", length = 2f }, "idle");
			BasicAnimationController controller = hero.AddComponent<BasicAnimationController>();
			AnimationKeyData keys = new AnimationKeyData { AnimName = "attack" };
			keys.KeyInfos.Add(new AnimationKeyInfo { Percent = 0.6f, KeyName = "hit" });
			// Keys are listed out of percent order; GetAllKeyPercent sorts the distinct percents
			// to 0.25 then 0.6.
			keys.KeyInfos.Add(new AnimationKeyInfo { Percent = 0.25f, KeyName = "swing" });
			controller.KeyData.Add(keys);
			controller.RegisterKeyEvent("attack", info => Console.WriteLine("  key " + info.KeyName + " at " + info.Percent));
			controller.RegisterKeyEndEvent("attack", name => Console.WriteLine("  end of a loop of " + name));
			controller.Play("attack");

			FXController fx = FXController.GetInstance();
			float playTime;
			Console.WriteLine("Effects:");
			FXActor glow = fx.PlayEffect(1001, _Param(hero, voice), out playTime);
			Console.WriteLine("  1001 bound: under " + glow.gameObject.transform.parent.name + " at " + glow.gameObject.transform.position + ", " + glow.State + ", " + playTime + " ms, sound playing " + voice.isPlaying);
			FXActor spark = fx.PlayEffect(1002, _Param(hero, null), out playTime);
			Console.WriteLine("  1002 unbound: parent " + (spark.gameObject.transform.parent == null ? "none" : "set") + " at " + spark.gameObject.transform.position);
			// Only loc is set here; Get returns either a new FXParam or a recycled one that
			// Recycle cleared, so targetTrans is null in both cases.
			FXParam groundParam = TPoolClass<FXParam>.Get();
			groundParam.loc = new Vector3(10f, 0f, -4f);
			FXActor ring = fx.PlayEffect(1003, groundParam, out playTime);
			Console.WriteLine("  1003 ground with no target: at " + ring.gameObject.transform.position);
			Console.WriteLine("  1004 HUD text returns " + (fx.PlayEffect(1004, _Param(hero, null), out playTime) == null ? "null" : "an actor"));
			FXActor aura = fx.PlayEffect(1005, _Param(hero, null), out playTime);
			Console.WriteLine("  1005 looping: on " + aura.gameObject.transform.parent.name + ", " + aura.State + ", play time " + playTime);
			Console.WriteLine("  9999 (not in the table) returns " + (fx.PlayEffect(9999, _Param(hero, null), out playTime) == null ? "null" : "an actor"));

			FXActor[] timed = { glow, spark, ring };
			Console.WriteLine("Frames of 0.1 s:");
			// 22 frames of 0.1 s make 2.2 s of game time.
			for(int frame = 1; frame <= 22; frame++)
			{
				// RunFrame calls Update on the enabled MonoBehaviours of live, active objects and
				// then advances playing clips; fx.Update then gets the same step.
				GameObject.RunFrame(0.1f);
				fx.Update(0.1f);
				for(int i = 0; i < timed.Length; i++)
				{
					if(timed[i] != null && timed[i].State == FXActor.EFXState.FX_ACTOR_STATE_STOP)
					{
						Console.WriteLine("  frame " + frame + ": effect " + timed[i].ID + " ended, object gone " + (timed[i].gameObject == null) + ", sound playing " + voice.isPlaying);
						// Clearing the slot prints each end only once; the gameObject == null
						// check above is true for a destroyed object because the stub's Object
						// equality treats destroyed objects as null.
						timed[i] = null;
					}
				}
			}
			Console.WriteLine("  1005 after 22 frames: " + aura.State);
			fx.RemoveLoopEffect(aura);
			Console.WriteLine("  1005 after RemoveLoopEffect: " + aura.State + ", object gone " + (aura.gameObject == null));
		}

		private static FXParam _Param(GameObject target, AudioSource source)
		{
			// By the FXParam contract PlayEffect recycles this param, so it is not kept after the
			// call.
			FXParam param = TPoolClass<FXParam>.Get();
			param.targetTrans = target.transform;
			param.audioSource = source;
			return param;
		}
	}
}
