/*
 * Lets a user play a named skill on a character. An on-screen text field and button pick an entry
 * from skillEffects, play its clip followed by idle, and spawn its effect prefabs. Effects with
 * startFrame 0 or less spawn at once; the rest wait in playList until Update's running clock
 * passes that many 1/30-second frames after the press. Each effect is placed at a named node found
 * by depth-first search, optionally parented, then scaled and started.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace ValreLio
{
	public class SkillEffectCheck : MonoBehaviour
	{
		public bool isEnemy;

		public GameObject effectActivate;

		public GameObject effectActivateEnemy;

		public GameObject chara;

		public SkillEffectCheck.SkillEffects[] skillEffects;

		private bool button;

		private Animation charaAnim;

		private float currentTime;

		private float skillStartTime;

		private List<SkillEffectCheck.Effect> playList;

		private List<SkillEffectCheck.Effect> removeList;

		private GameObject effectSkillActivate;

		private string effectName = "sword skill1";

		/// <summary>
		/// One frame at 30 frames per second, so startFrame 15 waits just over 0.5 seconds.
		/// </summary>
		private float frameTime = 0.033333335f;

		private void Start()
		{
			playList = new List<SkillEffectCheck.Effect>();
			removeList = new List<SkillEffectCheck.Effect>();
			charaAnim = chara.GetComponent<Animation>();
			charaAnim.Play("idle");
			if (isEnemy)
			{
				// Enemy and player sides use different activation prefabs, chosen once here.
				effectSkillActivate = effectActivateEnemy;
			}
			else
			{
				effectSkillActivate = effectActivate;
			}
		}

		private void OnGUI()
		{
			effectName = GUI.TextField(new Rect(10f, 10f, 100f, 20f), effectName);
			button = GUI.Button(new Rect(10f, 30f, 100f, 50f), "Activate");
			if (button)
			{
				// An unknown name yields an empty SkillEffects whose clip is null, so nothing
				// is played for it.
				SkillEffectCheck.SkillEffects skill = GetEffectWithName(skillEffects, effectName);
				if (skill.clip == null)
				{
					return;
				}
				if (skill.isSkill && effectSkillActivate != null)
				{
					Transform hip = GetNodeWithName(chara.transform, "hip");
					Instantiate(effectSkillActivate, hip.transform.position, Quaternion.identity);
				}
				// The clip is added under its own name before it plays, and idle is queued to
				// follow it.
				charaAnim.AddClip(skill.clip, skill.clip.name);
				charaAnim.Play(skill.clip.name);
				charaAnim.PlayQueued("idle");
				// This anchors the delays for the press. A later press also moves the delays of
				// effects still waiting from an earlier one.
				skillStartTime = currentTime;
				foreach (SkillEffectCheck.Effect effect in skill.effects)
				{
					if (effect.startFrame > 0)
					{
						playList.Add(effect);
					}
					else
					{
						SetAndPlayEffect(effect);
					}
				}
			}
		}

		private void Update()
		{
			currentTime += Time.deltaTime;
			foreach (SkillEffectCheck.Effect effect in playList)
			{
				// With startFrame 10, the effect spawns on the first update more than 0.333
				// seconds after the press.
				if (currentTime - skillStartTime > effect.startFrame * frameTime)
				{
					SetAndPlayEffect(effect);
					// Spawned effects are removed after the loop, because the list cannot change
					// while it is being enumerated.
					removeList.Add(effect);
				}
			}
			if (removeList.Count > 0)
			{
				foreach (SkillEffectCheck.Effect effect in removeList)
				{
					playList.Remove(effect);
				}
				removeList.Clear();
			}
		}

		private void SetAndPlayEffect(SkillEffectCheck.Effect e)
		{
			Transform node = GetNodeWithName(chara.transform, e.node);
			// The position offset is added in world space without rotation, while e.rotation is
			// applied in the node's frame.
			GameObject instance = Instantiate(e.effect, node.position + e.position, node.rotation * Quaternion.Euler(e.rotation)) as GameObject;
			if (!e.isGlobal)
			{
				// Non-global effects follow the node afterwards; global ones stay where they
				// spawned.
				instance.transform.parent = node;
			}
			SetScale(instance, e.particleScale, e.localScale);
			PlayAll(instance);
		}

		private void SetScale(GameObject eff, float particleScale, Vector3 localScale)
		{
			// For every particle system in the instance, particleScale multiplies gravity, start
			// size and start speed; a value of 2 doubles all three.
			eff.transform.localScale = localScale;
			ParticleSystem[] particles = eff.GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem particle in particles)
			{
				particle.gravityModifier *= particleScale;
				particle.startSize *= particleScale;
				particle.startSpeed *= particleScale;
			}
		}

		private SkillEffectCheck.SkillEffects GetEffectWithName(SkillEffectCheck.SkillEffects[] skills, string name)
		{
			foreach (SkillEffectCheck.SkillEffects skill in skills)
			{
				if (skill.name.Equals(name))
				{
					return skill;
				}
			}
			return new SkillEffectCheck.SkillEffects();
		}

		private Transform GetNodeWithName(Transform trans, string name)
		{
			Transform found = null;
			// An empty name matches the root itself, so an effect with no node spawns at the
			// character's transform.
			if (trans.name.Equals(name) || name.Length == 0)
			{
				found = trans;
			}
			if (!found)
			{
				foreach (Transform child in trans.transform)
				{
					// Descendants are searched without the empty-name rule, depth first in child
					// order, and the first match is returned.
					found = GetNodeWithName2(child, name);
					if (found)
					{
						break;
					}
				}
			}
			return found;
		}

		private Transform GetNodeWithName2(Transform trans, string name)
		{
			Transform found = null;
			if (trans.name.Equals(name))
			{
				found = trans;
			}
			if (!found)
			{
				foreach (Transform child in trans.transform)
				{
					found = GetNodeWithName2(child, name);
					if (found)
					{
						break;
					}
				}
			}
			return found;
		}

		private void PlayAll(GameObject go)
		{
			foreach (ParticleSystem particle in go.GetComponentsInChildren<ParticleSystem>())
			{
				particle.Play();
			}
			foreach (Animation anim in go.GetComponentsInChildren<Animation>())
			{
				anim.Play();
			}
		}

		private void StopAll(GameObject go)
		{
			foreach (ParticleSystem particle in go.GetComponentsInChildren<ParticleSystem>())
			{
				particle.Stop();
			}
			foreach (Animation anim in go.GetComponentsInChildren<Animation>())
			{
				anim.Stop();
			}
			go.SetActive(false);
		}

		[Serializable]
		public class SkillEffects
		{
			public string name;

			public AnimationClip clip;

			public SkillEffectCheck.Effect[] effects;

			public bool isSkill;
		}

		[Serializable]
		public class Effect
		{
			public GameObject effect;

			public string node;

			public Vector3 position;

			public Vector3 rotation;

			public int startFrame;

			public bool isGlobal;

			public Vector3 localScale = Vector3.one;

			public float particleScale = 1f;
		}
	}
}
