/*
 * Spawns a named effect prefab at an alignment node and waits for its non-looping animations and
 * particles, or ends an effect kept from an earlier command. A prefab whose particles loop is
 * stored in m_looping_effect instead of being destroyed. A later command with a null EffectName
 * turns looping off on that object's particles and destroys it. StopEffect destroys the stored
 * object directly.
 */
using UnityEngine;
using System.Collections;

namespace Drama
{
	public class EffectHandler : CommandHandler
	{
		/// <summary>
		/// Holds one looping effect at a time; a new looping effect overwrites the reference.
		/// </summary>
		private GameObject m_looping_effect;

		public override bool NeedTapToFinishCommand { get{ return false; } }
		public void StopEffect()
		{
			if( m_looping_effect != null )
			{
				GameObject.Destroy( m_looping_effect );
			}
		}

		#region implement of external request
		public override IEnumerator Execute(ICommand command)
		{
			EffectCommand cmd = (EffectCommand)command;
			GameObject prefab = null;

			if( cmd.EffectName != null )
			{
				// 新たに生成する。
				Object obj = m_prop.effects[cmd.EffectName];
				prefab = (GameObject)Object.Instantiate(obj);
				// The effect is parented under m_prop.position before being moved to the node's
				// world position.
				UIManager.SetParent( prefab.transform, m_prop.position );

				Transform node = m_prop.alignment_nodes[cmd.id_pos];
				prefab.transform.position = node.position;
				
				// 簡易的な対策。
				ParticleSystem[] particles = prefab.GetComponentsInChildren<ParticleSystem>();
				foreach( ParticleSystem particle in particles )
				{
					particle.Simulate(0);
					particle.Play();
				}
				
				// エフェクトが終わるまで待つ
				Animation[] states = prefab.GetComponentsInChildren<Animation>();
				foreach( Animation state in states )
				{
					// Looping clips never stop playing, so they are skipped rather than waited on.
					if( state[ state.clip.name ].wrapMode == WrapMode.Loop )
					{
						continue;
					}
					while ( state.isPlaying )
					{
						yield return null;
					}
				}
				// パーティクルを終了。
				foreach( ParticleSystem particle in particles )
				{
					// The first looping particle system hands the whole prefab to m_looping_effect
					// and clears prefab, so the destroy step below leaves it alive; any later
					// systems are not waited for.
					if( particle.loop )
					{
						m_looping_effect = prefab;
						prefab = null;
						break;
					}
					while( particle.isPlaying )
					{
						yield return null;
					}
				}
			}
			else if( m_looping_effect != null )
			{ // 消滅させる。
				ParticleSystem[] particles = m_looping_effect.GetComponentsInChildren<ParticleSystem>();
				foreach( ParticleSystem element in particles )
				{
					element.loop = false;
				}
				// The kept object goes to the shared destroy step below.
				prefab = m_looping_effect;
			}

			// 消滅。
			if( prefab != null )
			{
				Object.Destroy( prefab );
			}
		}
		public override bool ExecuteSkip(ICommand command)
		{
			return true;
		}
		#endregion
	}
}
