/*
 * Keeps a static cache of sound-effect clips loaded from Resources under Audio/SFX/, keyed by
 * resource path, and plays them by folder name. Each PlayClip wrapper passes a path relative to
 * the root to PlaySFX, and each GetClip wrapper passes one to GetSFX. Both ask ResourcePaths for a
 * random resource under that path and read the clip from the cache, so a folder holding several
 * variants yields a random one per call. LoadAll or SetSoundCache must fill the cache before any
 * sound is requested, because lookups index the dictionary directly. While Time.timeScale is above
 * zero, sounds play at the main camera. Otherwise they play through one reusable AudioSource.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SFX 
{
		/// <summary>
		/// Prepended to every folder name before lookup. The path strings ResourcePaths returns for
		/// loading and for random selection must match exactly, or the dictionary lookup fails.
		/// </summary>
		public const string SFX_ROOT = "Audio/SFX/";

		/// <summary>
		/// Shared by every lookup. A value can be null when the resource at that path is not an
		/// AudioClip, because the as cast in LoadAll yields null instead of throwing.
		/// </summary>
		private static Dictionary<string, AudioClip> m_SoundCache;

		/// <summary>
		/// Created on the first sound played while time is stopped, then reused. Unity's overloaded
		/// null check also reports a destroyed component as null, which leads to a new one being
		/// added.
		/// </summary>
		private static AudioSource m_PausedSource;

		/// <summary>
		/// Guarantees an empty dictionary exists, so LoadAll can add to it without a prior
		/// SetSoundCache call.
		/// </summary>
		static SFX()
		{
			m_SoundCache = new Dictionary<string, AudioClip>();
		}
		
		/// <summary>
		/// Replaces the cache reference with the caller's dictionary, so later LoadAll calls add
		/// into that same object.
		/// </summary>
		public static void SetSoundCache(Dictionary<string, AudioClip> a_cache){
				m_SoundCache = a_cache;
		}

		/// <summary>
		/// Dictionary.Add throws on a duplicate key, so calling this twice on the same cache fails
		/// at the first file. That failure, like any other in the loop, is rethrown as a plain
		/// Exception naming the file.
		/// </summary>
		public static void LoadAll()
		{
				List<string> soundFiles = new List<string>(ResourcePaths.FilepathsInDirectoryRecursive(SFX_ROOT));

				foreach(string file in soundFiles)
				{
						try {
								m_SoundCache.Add (file, Resources.Load(file) as AudioClip);
						}
						catch {
								throw new System.Exception(" Failed to load " + file + ". You probably failed to add this file to perforce (or you deleted it and forgot to update paths).");
						}			
				}			
		}

		/// <summary>
		/// Each wrapper names a folder or file relative to SFX_ROOT. A new sound needs its files
		/// under that path and a wrapper here.
		/// </summary>
		public static void PlayClipLoading() { PlaySFX("Misc/Loading");  }
		
		public static void PlayClipPlayerDash() { PlaySFX("Player/PlayerDash"); }
		public static void PlayClipPlayerJump() { PlaySFX("Player/PlayerJump"); }
		public static void PlayClipPlayerMeleeAttack() { PlaySFX("Player/PlayerMeleeAttack"); }
		public static void PlayClipPlayerCastSpell() { PlaySFX("Player/PlayerSpell/PlayerSpellAttack"); }
		public static void PlayClipPlayerSpellTakeDamage() { PlaySFX("Player/PlayerSpell/SpellHit"); }
		public static void PlayClipPlayerTakeDamage() { PlaySFX("Player/PlayerTakeDamage"); }
		public static void PlayClipPlayerParrySuccess() { PlaySFX("Player/PlayerParry/Success");}
		public static void PlayClipPlayerParrySetup() { PlaySFX("Player/PlayerParry/Setup"); }
		public static void PlayClipPlayerLaunch() { PlaySFX("Player/PlayerLaunch"); }
		
		public static void PlayClipLightOnFire() { PlaySFX("Hazards/Fire/LightUp"); }
		
		public static void PlayClipHachimanDodge() { PlaySFX("Items/Aspects/Hachiman/Body"); }
		public static void PlayClipHachimanMeleeUp() { PlaySFX("Items/Aspects/Hachiman/Spell"); }
		public static void PlayClipHachimanSpellUp() { PlaySFX("Items/Aspects/Hachiman/Sword"); }
		
		public static void PlayClipZephyrusSword() { PlaySFX("Items/Aspects/Zephyrus/Sword"); }
		public static void PlayClipZephyrusSpell() { PlaySFX("Items/Aspects/Zephyrus/Spell"); }
		
		public static void PlayClipKamohoSword() { PlaySFX("Items/Aspects/Kamoho/Sword"); }
		public static void PlayClipKamohoSpell() { PlaySFX("Items/Aspects/Kamoho/Spell"); }
		public static void PlayClipKamohoBody() { PlaySFX("Items/Aspects/Kamoho/Body"); }

		public static void PlayClipRaijinZap() { PlaySFX("Items/Aspects/Raijin/Zap"); }
		public static void PlayClipRaijinBody() { PlaySFX("Items/Aspects/Raijin/Body"); }
		public static void PlayClipKaliBody() { PlaySFX("Items/Aspects/Kali/Body"); }
	
	
		public static void PlayClipGranBwaBody() { PlaySFX("Items/Aspects/GranBwa/Body"); }
		/// <summary>
		/// Returns the clip instead of playing it, for callers that manage playback themselves. The
		/// same cache and random-variant rules apply.
		/// </summary>
		public static AudioClip GetClipGranBwaWind() { return GetSFX("Items/Aspects/GranBwa/Wind"); }
		public static void PlayClipGranBwaDotHit() { PlaySFX("Items/Aspects/GranBwa/DotHit"); }
		public static void PlayClipShivaBody() { PlaySFX("Items/Aspects/Shiva/Body"); }
		public static void PlayClipShivaDoubleD() { PlaySFX("Items/Aspects/Shiva/Sword"); }

		public static void PlayClipSkadiSword() { PlaySFX("Items/Aspects/Skadi/Sword"); }
		public static void PlayClipSkadiBodyOn() { PlaySFX("Items/Aspects/Skadi/Body/TurnOn"); }
		public static void PlayClipSkadiBodyOff() { PlaySFX("Items/Aspects/Skadi/Body/TurnOff"); }
	
		public static void PlayClipItzliBody() { PlaySFX("Items/Aspects/Itzli/Body"); }
		public static void PlayClipItzliSword() { PlaySFX("Items/Aspects/Itzli/Sword"); }
	
		public static void PlayClipShivaLaser() { PlaySFX("Items/Breaths/Shiva"); }

		public static void PlayClipSpellPickup() { PlaySFX("Items/SpellPickup"); }
		public static void PlayClipKeyPickup() { PlaySFX("Items/KeyPickup"); }
		public static void PlayClipArmorPickup() { PlaySFX("Items/Armor"); }
		public static void PlayClipHealthPickup() { PlaySFX("Items/HealthPickup"); }
		public static void PlayClipHealthCrumble() { PlaySFX("Items/HealthCrumble"); }
		public static void PlayClipGoldenStat() { PlaySFX("Items/GoldenStat"); }
		public static void PlayClipInfluencePickup() { PlaySFX("Items/InfluencePickup"); }

		public static void PlayClipNoMoney() { PlaySFX("Misc/Shop/NoMoney"); }
		public static void PlayClipOpenChest() { PlaySFX("Misc/OpenChest"); }
		public static void PlayClipPotHit() { PlaySFX("Misc/HitPotIce"); }
		public static void PlayClipJumppad() { PlaySFX("Misc/JumpPad"); }
		public static void PlayClipPotDestroyed() { PlaySFX("Misc/BreakIcePot"); }
		public static void PlayClipBombHit() { PlaySFX("Misc/WickSizzle"); }
		public static void PlayClipBarrelHit() { PlaySFX("Misc/BarrelHit"); }
		public static void PlayClipExplosion() { PlaySFX("Explosions/LargeBarrelExplosion"); }
	
		public static void PlayClipLockedChest() { PlaySFX("Misc/LockedThings/LockedChest"); }
		public static void PlayClipLockedDoor() { PlaySFX("Misc/LockedThings/LockedDoor"); }
		public static void PlayClipUnlock() { PlaySFX("Misc/LockedThings/Unlock"); }

		public static void PlayClipFailure() {PlaySFX("Misc/Gamble/Failure");}
		public static void PlayClipRolling() {PlaySFX("Misc/Gamble/Rolling");}
		public static void PlayClipWin() {PlaySFX("Misc/Gamble/Win");}

		public static void PlayClipIceingOverSlow() { PlaySFX("Misc/IceingOverSlow"); }
		public static void PlayClipIceingDown() { PlaySFX("Misc/IceingDown"); }
	
		public static AudioClip GetClipFireBurining() { return GetSFX("Hazards/Fire/Fire"); }
		public static void PlayClipSpikeImpale() { PlaySFX("Hazards/Spikes"); }
		public static void PlayClipOnFire() { PlaySFX("Hazards/Fire/OnFire"); }
		
		public static void PlayClipMenuOpen() { PlaySFX("Menu/MenuOpen"); }
		public static void PlayClipMenuClose() { PlaySFX("Menu/MenuClose"); }
		public static void PlayClipTick() { PlaySFX("Menu/MenuOptionChange"); }
		public static void PlayClipConfirm() { PlaySFX("Menu/MenuConfirm"); }
		public static void PlayClipCancel() { PlaySFX("Menu/MenuCancel"); }

		public static void PlayClipWeaponHit() { PlaySFX("Enemies/EnemyTakeDamage"); }
		public static void PlayClipLightCollision() { PlaySFX("Misc/Impacts/EnemyCollisions"); }
		public static void PlayClipHeavyCollision() { PlaySFX("Misc/Impacts/EnemyGroundCollisions"); }
		public static void PlayClipShieldBreak() { PlaySFX("Enemies/ShieldBreak"); }
		public static void PlayClipShieldHit() { PlaySFX("Enemies/ShieldHit"); } 
		public static void PlayClipSmack() { PlaySFX("Misc/Smack"); }
	
		public static void PlayClipBossTusksRoar() { PlaySFX("Enemies/Boss_Tusks/Roar"); }
		public static void PlayClipBossTusksStomp() { PlaySFX("Enemies/Boss_Tusks/Stomp"); }
		
		public static void PlayClipAlchFirePillar() { PlaySFX("Enemies/BossAlch/FirePillar"); }
		public static void PlayClipAlchAcidRain() { PlaySFX("Enemies/BossAlch/AcidRain"); }
		public static void PlayClipAlchElectricBallCircle() { PlaySFX("Enemies/BossAlch/ElectricBall/Circle"); }
		public static void PlayClipAlchElectricBallZigZag() { PlaySFX("Enemies/BossAlch/ElectricBall/ZigZag"); }
		public static void PlayClipAlchDrink() { PlaySFX("Enemies/BossAlch/Drink"); }
		public static void PlayClipAlchCauldron() { PlaySFX("Enemies/BossAlch/Cauldron"); }
		public static void PlayClipAlchLaugh() { PlaySFX("Enemies/BossAlch/Laugh"); }
	
		public static void PlayClipTurretShowOff() { PlaySFX("Enemies/Boss_Turret/ShowOff"); }
		public static void PlayClipTurretLaser() { PlaySFX("Enemies/Boss_Turret/Laser"); }
		public static void PlayClipTurretShot() { PlaySFX("Enemies/Boss_Turret/Shot"); }
		public static void PlayClipTurretWindUp() { PlaySFX("Enemies/Boss_Turret/WindUp"); }
		public static void PlayClipTurretWindDown() { PlaySFX("Enemies/Boss_Turret/WindDown"); }
		public static void PlayClipTurretShock() { PlaySFX("Enemies/Boss_Turret/Shock"); }
		public static void PlayClipTurretWallFlip() { PlaySFX("Enemies/Boss_Turret/WallFlip"); }
		public static void PlayClipTurretFireFart() { PlaySFX("Enemies/Boss_Turret/FireFart"); }
		public static void PlayClipTurretHit() { PlaySFX("Enemies/Boss_Turret/Hit"); }
		public static void PlayClipTurretShield() { PlaySFX("Enemies/Boss_Turret/Shield"); }
		public static void PlayClipTurretShotDying() { PlaySFX("Enemies/Boss_Turret/ShotDying"); }
		public static void PlayClipTurretDying() { PlaySFX("Enemies/Boss_Turret/Dying"); }
	
		public static void PlayClipBruteDamaged() { PlaySFX("Enemies/Brute/Hit"); }
		public static void PlayClipBruteAttackPound() { PlaySFX("Enemies/Brute/Attacks/Pound"); }
		public static void PlayClipBruteAttackThrow() { PlaySFX("Enemies/Brute/Attacks/Throw"); }
		public static void PlayClipBruteDeath() { PlaySFX("Enemies/Brute/Death"); }
		public static AudioClip GetClipBruteShockwave() { return GetSFX("Enemies/Brute/Attacks/ShockWave"); }
		public static void PlayClipBruteRockExplode() { PlaySFX("Enemies/Brute/Attacks/Rock"); }

		public static void PlayClipFlyAttack() { PlaySFX("Enemies/Fly/Attack/Fly"); }
		public static void PlayClipSmallFlyAttack() { PlaySFX("Enemies/Fly/Attack/SmallFly"); }
		public static void PlayClipSpitFlyAttack() { PlaySFX("Enemies/Fly/Attack/Spit"); }
		public static void PlayClipMamaFlyBirth() { PlaySFX("Enemies/Fly/Attack/Birth"); }
		public static void PlayClipFlyHit() { PlaySFX("Enemies/Fly/Hit/Fly"); }
		public static void PlayClipSmallFlyHit() { PlaySFX("Enemies/Fly/Hit/SmallFly"); }
		public static void PlayClipMamaFlyHit() { PlaySFX("Enemies/Fly/Hit/MamaFly"); }
		public static void PlayClipFlyDeath() { PlaySFX("Enemies/Fly/Death/Fly"); }
		public static void PlayClipSmallFlyDeath() { PlaySFX("Enemies/Fly/Death/SmallFly"); }
		public static void PlayClipMamaFlyDeath() { PlaySFX("Enemies/Fly/Death/MamaFly"); }
	
		public static void PlayClipSuicideGruntYell() { PlaySFX("Enemies/Grunt/SuicideGruntYell"); }
		public static void PlayClipGruntDamaged() { PlaySFX("Enemies/Grunt/Hit/GruntTakeDMG"); }
		public static void PlayClipGruntAttack() { PlaySFX("Enemies/Grunt/GruntAttack"); }
		public static void PlayClipGruntDeath() { PlaySFX("Enemies/Grunt/GruntDeath"); }
	
		public static void PlayClipWormEmerge() { PlaySFX("Enemies/Worm/WormEmerge"); }
		public static void PlayClipWormSubmerge() { PlaySFX("Enemies/Worm/WormSubmerge"); }
		public static void PlayClipWormAttack() { PlaySFX("Enemies/Worm/Attack/WormSwingAttack"); }
		public static void PlayClipWormDeath() { PlaySFX("Enemies/Worm/Death"); }
		public static void PlayClipWormSpit() { PlaySFX("Enemies/Worm/Attack/Spit"); }
		public static void PlayClipWormSpitting() { PlaySFX("Enemies/Worm/Attack/Spitting"); }
		public static void PlayClipWormSpitHit() { PlaySFX("Enemies/Worm/Attack/WormSpit"); }
		public static void PlayClipSpitWormHit() { PlaySFX("Enemies/Worm/Hit/SpitWorm"); }
		public static void PlayClipWormHit() { PlaySFX("Enemies/Worm/Hit/Worm"); }

		public static void PlayClipPoofin() { PlaySFX("Explosions/Poof/In"); }
		public static void PlayClipPoofOut() { PlaySFX("Explosions/Poof/Out"); }

		/// <summary>
		/// Picks a random resource under the folder and returns its cached clip, which may be null.
		/// A path missing from the cache raises KeyNotFoundException.
		/// </summary>
		private static AudioClip GetSFX(string a_folder)
		{
				string file = ResourcePaths.RandomResourceFromPath(SFX_ROOT + a_folder);
				return m_SoundCache[file];
		}


		/// <summary>
		/// Resolves a random variant for the folder, then plays it by one of two routes depending
		/// on whether game time is running.
		/// </summary>
		private static void PlaySFX(string a_folder)
		{
				string file = ResourcePaths.RandomResourceFromPath(SFX_ROOT + a_folder);
														

				// With time running, PlayClipAtPoint places the sound at the main camera at the
				// volume from settings. This needs a camera tagged MainCamera.
				if (Time.timeScale > 0) {
						AudioClip clip = m_SoundCache[file];

						if (clip != null) {
								AudioSource.PlayClipAtPoint (clip, Camera.main.transform.position, SettingsManager.SFXVolume);
						} else {
								// Reached only when the cached value is null. An error naming the
								// file is logged and nothing plays.
								Debug.LogError ("加载失败" + file + "推送文件或更新资源路径");
						}
				} else {

						// With timeScale at zero or below, playback goes through a persistent
						// AudioSource instead of PlayClipAtPoint.
						AudioClip clip = m_SoundCache [file];
						if (m_PausedSource == null) {
								// Needs an object tagged SFXSource; the AudioSource is added to it
								// once and kept in the static field.
								m_PausedSource = GameObject.FindGameObjectWithTag ("SFXSource").AddComponent<AudioSource> ();
						}
						AudioSource tempSource = m_PausedSource;
						// Volume is reapplied on every call, so a settings change takes effect on
						// the next sound.
						tempSource.volume = SettingsManager.SFXVolume;
						// PlayOneShot lets several sounds overlap on this single source without
						// cutting each other off.
						tempSource.PlayOneShot (clip);
				}
		}
}
