/*
 * Maps each SoundType value to a Resources path for its audio and to a numeric priority level.
 * GetBGMPath returns a fixed music path built on BGM_ROOT. GetSFXPath builds a folder path on
 * SFX_ROOT and returns whatever ResourcePaths.RandomResourceFromPath yields for it. GetPriority
 * reads the enum's integer value and places it in one of twelve fixed ranges. The methods keep no
 * state and share only the constants declared at the top, so they can be called in any order. Each
 * throws a plain Exception for a value it does not cover, so a new SoundType needs a case or range
 * in every method that will receive it.
 */
using System;
using UnityEngine;

/// <summary>
/// Static class of extension methods on SoundType, so callers write someType.GetSFXPath() rather
/// than passing the enum to a helper. Nothing here is cached: every call re-runs its switch or
/// range checks, and GetSFXPath also calls ResourcePaths on each call.
/// </summary>
public static class SoundTypeExtensions
{

    /// <summary>
    /// Root folder for music, written without a trailing slash. Every BGM case therefore appends a
    /// name that starts with "/". For example, BGM_ROOT + "/Intro" gives "Audio/BGM/Intro".
    /// Appending a name without the leading slash would give "Audio/BGMIntro" and name a different
    /// resource.
    /// </summary>
    public const string BGM_ROOT = "Audio/BGM";

    /// <summary>
    /// Root folder for sound effects, written with a trailing slash, unlike BGM_ROOT. SFX cases
    /// therefore append a relative folder with no leading slash. For example, SFX_ROOT +
    /// "Misc/Smack" gives "Audio/SFX/Misc/Smack". Adding a leading slash in a new case would
    /// produce "Audio/SFX//Misc/Smack".
    /// </summary>
    public const string SFX_ROOT = "Audio/SFX/";

    /// <summary>
    /// The level that GetPriority returns for its last and highest range, 289 to 326. The other
    /// eleven ranges return literal numbers 1 to 11. Changing this constant changes only that last
    /// result; it does not add or remove ranges.
    /// </summary>
    public const int PRIORITY_LEVELS = 12;

/*This gets the string path to the sfx and music
*/
    public static string GetBGMPath(this SoundType  a_type)
    {
        // Only the music-style values listed below are accepted. Passing an SFX-only value such as
        // SOUND_PlayerJump reaches the default case and throws. This method does not fall back to
        // GetSFXPath.
        switch(a_type)
        {
        // Each case returns one fixed path string, so the same SoundType always yields the same
        // music resource path, with no random choice.
        case SoundType.SOUND_Intro:
                    return BGM_ROOT + "/Intro";
        case SoundType.SOUND_Spring:
                    return BGM_ROOT + "/Spring";           
        case SoundType.SOUND_SpringBoss:
                    return BGM_ROOT + "/SpringBoss";        
        case SoundType.SOUND_Summer:
                    return BGM_ROOT + "/Summer";       
        case SoundType.SOUND_SummerBoss:
                    return BGM_ROOT + "/SummerBoss";      
        case SoundType.SOUND_Fall:
                    return BGM_ROOT + "/Fall";
        case SoundType.SOUND_FallBoss:
                    return BGM_ROOT + "/FallBoss";
        case SoundType.SOUND_Winter:
                    return BGM_ROOT + "/Winter";
        case SoundType.SOUND_WinterBoss:
                    return BGM_ROOT + "/WinterBoss";
        case SoundType.SOUND_Astral:
                    return BGM_ROOT + "/Astral";
        case SoundType.SOUND_AstralBoss:
                    return BGM_ROOT + "/AstralBoss";
        case SoundType.SOUND_Victory:
                    return BGM_ROOT + "/Victory";   
        case SoundType.SOUND_Death:
                    return BGM_ROOT + "/Death";    
        case SoundType.SOUND_Trial:
                    return BGM_ROOT + "/Trial";    
        // The returned folder name is "Store" while the enum member is SOUND_Shop. Renaming the
        // asset therefore means editing this string, not the enum.
        case SoundType.SOUND_Shop:
                    return BGM_ROOT + "/Store"; 
        // This value is also handled by GetSFXPath. Here it returns a full SFX path, not one built
        // on BGM_ROOT, and it names the single resource "UnlockNoise" inside the Misc/UnlockNoise
        // folder. GetSFXPath passes that same folder to RandomResourceFromPath instead.
        case SoundType.SOUND_UnlockNoise: 
                    return "Audio/SFX/Misc/UnlockNoise/UnlockNoise";
        case SoundType.SOUND_MasherMetal:
                    return BGM_ROOT + "/MasherMetal";
        case SoundType.SOUND_Credits:
                    return BGM_ROOT + "/Credits";
        // Types without a music path end here. The message includes the enum name, e.g. "BGM path
        // not set for sound type: SOUND_PlayerJump", which identifies the missing case.
        default: 
                    throw new Exception("BGM path not set for sound type: " + a_type);
        }
    
    }
    
    /// <summary>
    /// Returns a randomly chosen resource under Resources/Audio/SFX/ for the enum provided.
    /// </summary>
    public static string GetSFXPath(this SoundType a_type)
    {
        // Each case builds a folder path under SFX_ROOT and returns the result of
        // ResourcePaths.RandomResourceFromPath for it. The method itself does not choose the file.
        // Several cases are stacked on one return, so those types share a folder; changing that
        // folder string changes the sound for every stacked type at once.
        switch(a_type)
        {
        // Passes the folder "Audio/SFX/Misc/UnlockNoise". GetBGMPath returns the fixed file
        // "UnlockNoise" inside this same folder for this type.
        case SoundType.SOUND_UnlockNoise: 
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Misc/UnlockNoise");
        
        case SoundType.SOUND_CinematicWooshIn:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Misc/Woosh/WooshIn");
            
        case SoundType.SOUND_CinematicWooshOut:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Misc/Woosh/WooshOut");        
            
        case SoundType.SOUND_BossSonOfGruntyShowoff:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_SonOfGrunty/Showoff");             
                
        case SoundType.SOUND_BossAlchDeath:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/BossAlch/Death"); 
            
        case SoundType.SOUND_BossAlchHurt:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/BossAlch/Hurt");            
            
        case SoundType.SOUND_BossAlchLaugh:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/BossAlch/Laugh"); 
            
        case SoundType.SOUND_BossAlchDrink:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/BossAlch/Drink");                      
        
        case SoundType.SOUND_BossAlchFirePillar:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/BossAlch/FirePillar"); 

        case SoundType.SOUND_BossAlchElectricBallZigZag:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/BossAlch/ElectricBall/ZigZag"); 

        case SoundType.SOUND_BossAlchElectricBallCircle:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/BossAlch/ElectricBall/Circle");  

        case SoundType.SOUND_BossCauldronBubbling:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/BossAlch/Cauldron");  

        case SoundType.SOUND_BossAcidRain:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/BossAlch/AcidRain");

        // The two ice-spike types use shared Misc folders, not the BossAlch folder used by the
        // other BossAlch cases above. Moving the BossAlch assets therefore does not affect them.
        case SoundType.SOUND_BossAlchIceSpikesRising:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Misc/IceingOverSlow");

        case SoundType.SOUND_BossAlchIceSpikesLowering:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Misc/IceingDown");

        case SoundType.SOUND_BossSnailDeathScream:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Snail/Death/Scream");

        case SoundType.SOUND_BossSnailPullingOutScream:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Snail/Showoff/Scream");

        case SoundType.SOUND_BossSnailPullingOutShort:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Snail/Burrow/Unhide/PullingOut");

        case SoundType.SOUND_BossSnailPullingOut:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Snail/Showoff/PullingOut");

        case SoundType.SOUND_BossSnailSplashOut:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Snail/Burrow/Unhide/Splash");

        case SoundType.SOUND_BossSnailSplashIn:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Snail/Burrow/Hide/Splash");
        // Three types fall through to the snail burrow "Shuffle" folder: ground shuffle, Balor
        // shockwave and snail shuffle. Editing this path changes the sound for all three.
        case SoundType.SOUND_GroundShuffle:
        case SoundType.SOUND_BalorShockwave:
        case SoundType.SOUND_BossSnailShuffle: 
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Snail/Burrow/Hide/Shuffle");

        case SoundType.SOUND_BossSnailScream:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Snail/Burrow/Hide/Scream");

        case SoundType.SOUND_BossSnailPound:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Snail/Attacks/Pound");

        case SoundType.SOUND_BossSnailBirth:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Snail/Attacks/Birth/Water");
        
        case SoundType.SOUND_BossSnailSimeBallTurnCorner:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Snail/Attacks/SlimeBall/TurnCorner");

        case SoundType.SOUND_BossSnailVomit:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Snail/Attacks/Vomit");

        case SoundType.SOUND_BossSnailPreVomiting:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Snail/Attacks/PreVomiting");

        case SoundType.SOUND_BossSnailVomiting:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Snail/Attacks/Vomiting");

        case SoundType.SOUND_BossHumbabaHurt:
                   return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Humbaba/Hurt");

        // The boss and non-boss astral tear shooting types share one folder under Boss_Humbaba, so
        // both play from the same set of files.
        case SoundType.SOUND_BossHumbabaAstralTearShooting:
        case SoundType.SOUND_AstralTearShooting:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Humbaba/AstralTear/Shooting");
        
        // As with shooting, both astral tear exploding types resolve to one Boss_Humbaba folder.
        case SoundType.SOUND_BossHumbabaAstralTearExploding:
        case SoundType.SOUND_AstralTearExploding:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Humbaba/AstralTear/Exploding");
        
        case SoundType.SOUND_BossHumbabaRoarLong:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Humbaba/Roar/RoarLong");
        
        case SoundType.SOUND_BossHumbabaRoarShort:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Humbaba/Roar/RoarShort");
        
        case SoundType.SOUND_BossHumbabaEarthquake:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Humbaba/Attack/Earthquake");

        case SoundType.SOUND_BossHumbabaPunch:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Humbaba/Attack/Punch");

        case SoundType.SOUND_BossIceOrbSpawning:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Humbaba/Ice_Orb/Spawning");

        // SOUND_ShivaLifetime reuses the ice orb lifetime folder under Boss_Humbaba rather than a
        // folder under Items/Aspects/Shiva.
        case SoundType.SOUND_BossIceOrbLifetime:
        case SoundType.SOUND_ShivaLifetime:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Humbaba/Ice_Orb/Lifetime");

        case SoundType.SOUND_BossIceOrbHurt:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Humbaba/Ice_Orb/Hit");

        case SoundType.SOUND_BossIceOrbDeath:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Humbaba/Ice_Orb/Death");

        case SoundType.SOUND_BossIceOrbSpellHit:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Humbaba/Ice_Orb/Attack/SpellHit");

        case SoundType.SOUND_BossIceOrbShoot:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Humbaba/Ice_Orb/Attack/Shoot");

        case SoundType.SOUND_BossFinalBossDeath:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Final/Boss/Death");

        case SoundType.SOUND_BossFinalBossHurt:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Final/Boss/Hurt");

        case SoundType.SOUND_BossFinalAspectLyssaShake:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Final/Aspect/Lyssa/Shake");

        case SoundType.SOUND_BossFinalAspectKomohoWave:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Final/Aspect/Kamoho/Wave");
            
        case SoundType.SOUND_BossFinalAspectDissolveOut:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Final/Aspect/Dissolve/Out");
            
        case SoundType.SOUND_BossFinalAspectDissolveIn:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Final/Aspect/Dissolve/In");

        case SoundType.SOUND_BossFinalSpellSpinning:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Final/Spell/Spinning");

        case SoundType.SOUND_BossFinalSwordSwing:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Final/Sword/Swing");

        case SoundType.SOUND_BossFinalSwordLaunchSwing:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Final/Sword/LaunchSwing");

        case SoundType.SOUND_BossFinalSwordWhirlwind:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Final/Sword/Whirlwind");

        case SoundType.SOUND_BossPlayerHurt:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Player/TakeDamage");

        case SoundType.SOUND_BossPlayerParrySetup:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Player/Parry/Setup");

        case SoundType.SOUND_BossPlayerParryWindup:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Player/Parry/Windup");

        case SoundType.SOUND_BossPlayerTheseusWindup:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Player/Theseus/Windup");

        case SoundType.SOUND_BossPlayerTheseusBreathExhale:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Player/Theseus/BreathExhale");

        case SoundType.SOUND_BossPlayerGilgameshEarthquake:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Player/Gilgamesh/Earthquake");
        
        case SoundType.SOUND_BossWormShowoff:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Worm/ShowOff");

        case SoundType.SOUND_BossWormSubmerge:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Worm/Burrow/Submerge");

        case SoundType.SOUND_BossWormEmerge:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Worm/Burrow/Emerge");

        case SoundType.SOUND_BossWormSwing:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Worm/Attacks/LivingSpitThrow/Swing");
        
        case SoundType.SOUND_BossWormSpittigLivingSpit:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Worm/Attacks/LivingSpitThrow/Spit/Spit");
        
        case SoundType.SOUND_BossWormHaulkingLivingSpit:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Worm/Attacks/LivingSpitThrow/Spit/Haulking");

        case SoundType.SOUND_BossWormLivingSpitImpact:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Worm/Attacks/LivingSpitThrow/Spit/HitsWall");

        // The plain and boss living-spit lifetime types share the Boss_Worm LifeTime folder. Note
        // the capital T in "LifeTime"; folder names here must match the asset folders letter for
        // letter.
        case SoundType.SOUND_LivingSpitLifetime:
        case SoundType.SOUND_BossWormLivingSpitLifetime:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Worm/Attacks/LivingSpitThrow/Spit/LifeTime");

        case SoundType.SOUND_BossWormLivingSpitBounce:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Worm/Attacks/LivingSpitThrow/Spit/Bounce");

        case SoundType.SOUND_BossWormMassSpitHaulking:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Worm/Attacks/MassSpit/Haulking");

        case SoundType.SOUND_BossWormMassSpitSpitting:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Worm/Attacks/MassSpit/Spit");

        case SoundType.SOUND_BossWormHurt:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Worm/Hurt");

        case SoundType.SOUND_BossWormDeath:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Worm/Death");

        case SoundType.SOUND_BossWormDeathSpray:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Worm/Spray");

        case SoundType.SOUND_BossTurretShowOff:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Turret/ShowOff");
        
        case SoundType.SOUND_BossTurretLaser:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Turret/Laser");
        
        // The enum name carries an extra word compared with the folder "FireFart". The mapping is
        // by this string alone, so renaming either side needs this case updated.
        case SoundType.SOUND_BossTurretFireFartTwerk:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Turret/FireFart");

        case SoundType.SOUND_BossTurretWallFlip:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Turret/WallFlip");

        case SoundType.SOUND_BossTurretShooting:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Turret/Shot");

        case SoundType.SOUND_BossTurretWindUp:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Turret/WindUp");
        
        case SoundType.SOUND_BossTurretWindDown:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Turret/WindDown");

        case SoundType.SOUND_BossTurretShotDying:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Turret/ShotDying");

        case SoundType.SOUND_BossTurretShield:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Turret/Shield");

        case SoundType.SOUND_BossTurretHurt:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Turret/Hit");

        case SoundType.SOUND_BossTurretDying:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Turret/Dying");

        case SoundType.SOUND_BossTurretShock:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Turret/Shock");

        case SoundType.SOUND_BossGruntyHurt:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Grunty/Hurt");

        case SoundType.SOUND_BossGruntyAttack:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Grunty/Attack");

        case SoundType.SOUND_DiveBombAttackYell:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Grunty/DiveBombAttack");

        case SoundType.SOUND_BossGruntyTaunt:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Grunty/Taunt");

        case SoundType.SOUND_BossGruntyDeath:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Grunty/Death");

        case SoundType.SOUND_BossGruntyTeeterLeft:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Grunty/TeeterCreeks/Left");

        case SoundType.SOUND_BossGruntyTeeterRight:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Grunty/TeeterCreeks/Right");
        
        case SoundType.SOUND_BossGruntyTowerHit:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Grunty/TowerHit");

        case SoundType.SOUND_BossGruntyTowerTilting:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Grunty/TowerTilting");

        case SoundType.SOUND_BossGruntyTeeterFallingTwoHits:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Grunty/TowerFalling/TwoHits");

        case SoundType.SOUND_BossGruntyTeeterFallingOneHit:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Grunty/TowerFalling/OneHit");

        case SoundType.SOUND_BossGruntyTeeterFallingNoHits:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Grunty/TowerFalling/NoHits");

        case SoundType.SOUND_BossDragonAttack:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Dragon/Attack");
        
        // SOUND_SpitWormSubmerge borrows the dragon "Rocks" folder, so it sounds the same as
        // SOUND_BossDragonRocks.
        case SoundType.SOUND_BossDragonRocks:
        case SoundType.SOUND_SpitWormSubmerge:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Dragon/Rocks");
        
        // SOUND_SpitWormEmerge shares the dragon "PreEmergence" folder with
        // SOUND_BossDragonPreEmerge.
        case SoundType.SOUND_BossDragonPreEmerge:
        case SoundType.SOUND_SpitWormEmerge:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Dragon/PreEmergence");

        case SoundType.SOUND_BossDragonHurt:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Dragon/Hurt");

        case SoundType.SOUND_BossDragonDeath:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Boss_Dragon/Death");
        
        case SoundType.SOUND_PoisonLooping:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Hazards/Poison");

        case SoundType.SOUND_EnemyOnFire:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Hazards/Fire/OnFire");

        // Two types, Agni light-on-fire and Shamash launch ignite, share the fire "LightUp" hazard
        // folder.
        case SoundType.SOUND_AgniLightOnFire:
        case SoundType.SOUND_ShamashLaunchIgnite:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Hazards/Fire/LightUp");
            
        case SoundType.SOUND_FireJumping:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Hazards/Fire/Jump");

        case SoundType.SOUND_HachimanDodge:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Aspects/Hachiman/Body");
            
        case SoundType.SOUnD_LyssaSword:
        case SoundType.SOUND_HachimanMeleeUp:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Aspects/Hachiman/Spell");

        case SoundType.SOUND_HachimanSpellUp:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Aspects/Hachiman/Sword");

        case SoundType.SOUND_TimatWave:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Aspects/Tiamat/Wave");

        case SoundType.SOUND_TimatSplash:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Aspects/Tiamat/Splash");

        case SoundType.SOUND_SerketBody:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Aspects/Serket/Body");

        case SoundType.SOUND_SerketSpell:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Aspects/Serket/Spell");

        case SoundType.SOUND_SerketSword:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Aspects/Serket/Sword");

        case SoundType.SOUND_Fortuna:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Aspects/Fortuna/Aspect");
        
        // The Hermes launch type and the Zephyrus sword type both resolve to the Zephyrus Sword
        // folder.
        case SoundType.SOUND_HermesLaunch:
        case SoundType.SOUND_ZephyrusSword:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Aspects/Zephyrus/Sword");

        // The Hermes sword type and the Zephyrus spell type both resolve to the Zephyrus Spell
        // folder. The Hermes names thus map to Zephyrus assets in both of these cases.
        case SoundType.SOUND_HermesSword:
        case SoundType.SOUND_ZephyrusSpell:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Aspects/Zephyrus/Spell");

        case SoundType.SOUND_KamohoSword:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Aspects/Kamoho/Sword");

        case SoundType.SOUND_KamohoSpell:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Aspects/Kamoho/Spell");

        case SoundType.SOUND_KamohoBody:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Aspects/Kamoho/Body");

        // The boss alchemist zap shares the Raijin aspect "Zap" folder with SOUND_RaijinZap.
        case SoundType.SOUND_BossAlchZap:
        case SoundType.SOUND_RaijinZap:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Aspects/Raijin/Zap");

        // Three types fall through to the Raijin "Body" folder: boss alchemist static, Shamash
        // blind and the Raijin body type as spelled in the enum.
        case SoundType.SOUND_BossAlchStatic:
        case SoundType.SOUND_ShamashBlind:
        case SoundType.SOUND_RaiginBody:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Aspects/Raijin/Body");

        case SoundType.SOUND_KaliBody:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Aspects/Kali/Body");

        case SoundType.SOUnD_LyssaBody:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Aspects/Lyssa/Body");

        case SoundType.SOUND_GranBwaWindSpell:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Aspects/GranBwa/Wind");

        case SoundType.SOUND_GranBwaWindSword:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Aspects/GranBwa/WindSword");

        case SoundType.SOUND_GranBwaBody:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Aspects/GranBwa/Body");

        case SoundType.SOUND_GranBwaDotHit:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Aspects/GranBwa/DotHit");

        case SoundType.SOUND_ShivaBody:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Aspects/Shiva/Body");

        // Shiva double damage and SOUND_GhatHurtCrit share the Shiva "Sword" folder.
        case SoundType.SOUND_ShivaDoubleDamage:
        case SoundType.SOUND_GhatHurtCrit:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Aspects/Shiva/Sword");

        // This Shiva case points to the Breaths folder, not Items/Aspects/Shiva like the other
        // Shiva cases.
        case SoundType.SOUND_ShivaLaser:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Breaths/Shiva");

        case SoundType.SOUND_SkadiSword:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Aspects/Skadi/Sword");

        case SoundType.SOUND_SkadiBodyOn:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Aspects/Skadi/Body/TurnOn");

        case SoundType.SOUND_SkadiBodyOff:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Aspects/Skadi/Body/TurnOff");

        case SoundType.SOUND_ItzliBody:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Aspects/Itzli/Body");

        case SoundType.SOUND_ItzliSword:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Aspects/Itzli/Sword");

        case SoundType.SOUND_ItzliSpell:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Aspects/Itzli/Spell");

        case SoundType.SOUND_LughWeaponThrow:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Aspects/Lugh/Weapon/Throw");

        case SoundType.SOUND_LughWeaponImpact:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Aspects/Lugh/Weapon/Impact");

        case SoundType.Sound_IceHit:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Misc/HitPotIce");

        case SoundType.SOUND_ArialCollisions:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Misc/Impacts/EnemyCollisions");

        // An enemy punch hit plays from the same ground-collision folder as SOUND_GroundImpacts.
        case SoundType.SOUND_EnemyPunchHit:
        case SoundType.SOUND_GroundImpacts:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Misc/Impacts/EnemyGroundCollisions");

        case SoundType.Sound_Smack:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Misc/Smack");

        // Boss and regular shield breaks share one folder, "Enemies/ShieldBreak".
        case SoundType.SOUND_BossShieldBreak:
        case SoundType.SOUND_ShieldBreak:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/ShieldBreak");

        // Boss and regular shield hits share "Enemies/ShieldHit"; the stacked labels are in the
        // opposite order to the break case above, which has no effect on the result.
        case SoundType.SOUND_ShieldHit:
        case SoundType.SOUND_BossShieldHit:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/ShieldHit");

        // Three explosion types, Agni, barrel and Shamash, all resolve to the large barrel
        // explosion folder.
        case SoundType.SOUND_AgniExplosion:
        case SoundType.SOUND_BarrelExplode:
        case SoundType.SOUND_ShamashExplosion:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Explosions/LargeBarrelExplosion");

        // Boss and regular fire-burning types share the "Hazards/Fire/Fire" folder.
        case SoundType.SOUND_BossFireBurnning:
        case SoundType.SOUND_FireBurnning:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Hazards/Fire/Fire");

        case SoundType.SOUND_PoisonCloud:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Hazards/PoisonCloud");

        case SoundType.SOUND_ShamashFire:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Aspects/Shamash/Body");

        case SoundType.SOUND_ShamashBreath:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Breaths/Shamash");

        case SoundType.SOUND_LokiBreath:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Breaths/Loki");

        case SoundType.SOUND_SpikeCorpseImpale:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Hazards/CorpseImpale");

        case SoundType.SOUND_SpikeImpale:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Hazards/Spikes");

        case SoundType.SOUND_Win:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Misc/Gamble/Win");

        case SoundType.SOUND_Fail:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Misc/Gamble/Failure");

        case SoundType.SOUND_GambleRolling:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Misc/Gamble/Rolling");

        case SoundType.SOUND_PlayerCastSpell:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Player/PlayerSpell/SpellHit");

        case SoundType.SOUND_PlayerSpellHit:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Player/PlayerSpell/PlayerSpellAttack");

        case SoundType.SOUND_PlayerLaunch:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Player/PlayerLaunch");

        case SoundType.SOUND_PlayerParrySuccess:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Player/PlayerParry/Success");

        case SoundType.SOUND_PlayerProjectileParrySuccess:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Player/PlayerParry/ProjectileSuccess");

        case SoundType.SOUND_PlayerParrySetup:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Player/PlayerParry/Setup");

        case SoundType.SOUND_PlayerMeleeSwing:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Player/PlayerMeleeAttack");

        case SoundType.SOUND_PlayerDash:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Player/PlayerDash");

        case SoundType.SOUND_PlayerJump:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Player/PlayerJump");

        case SoundType.SOUND_PlayerTakeDamage:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Player/PlayerTakeDamage");

        case SoundType.SOUND_PlayerDeath:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Player/Death");

        case SoundType.SOUND_HealthCritical:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Player/HealthCritical");

        case SoundType.SOUND_MenuGhatGrunt:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Player/Grunts/Ghat"); 

        case SoundType.SOUND_ClearThroat:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Player/Grunts/ClearThroat"); 

        case SoundType.SOUND_Yawn:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Player/Grunts/Yawn"); 

        case SoundType.SOUND_Sigh:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Player/Grunts/Sigh"); 

        // Enemy and player weapon hits both resolve to "Enemies/EnemyTakeDamage", so both sounds
        // come from one set of files.
        case SoundType.SOUND_EnemyWeaponHit:
        case SoundType.SOUND_PlayerWeaponHit:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/EnemyTakeDamage");

        case SoundType.SOUND_FlyAttack:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Fly/Attack/Fly");

        // The blank line does not break the fall-through. SOUND_FlySmallAttack has no statement of
        // its own, so it shares the SmallFly attack folder with SOUND_SpitFlyAttack.
        case SoundType.SOUND_FlySmallAttack:

        case SoundType.SOUND_SpitFlyAttack:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Fly/Attack/SmallFly");

        // SOUND_SerketBreath plays from the fly "Birth" folder, shared with SOUND_MamaFlyBirth.
        case SoundType.SOUND_SerketBreath:
        case SoundType.SOUND_MamaFlyBirth:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Fly/Attack/Birth");

        case SoundType.SOUND_FlyHurt:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Fly/Hit/Fly");

        case SoundType.SOUND_SmallFlyHurt:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Fly/Hit/SmallFly");

        case SoundType.SOUND_MamaFlyHurt:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Fly/Hit/MamaFly");

        case SoundType.SOUND_FlyDeath:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Fly/Death/Fly");

        case SoundType.SOUND_SmallFlyDeath:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Fly/Death/SmallFly");

        case SoundType.SOUND_MamaFlyDeath:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Fly/Death/MamaFly");

        case SoundType.SOUND_DemonPotProjectileLifetime:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/DemonPot/Projectile/Lifetime");

        case SoundType.SOUND_DemonPotProjectileBounce:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/DemonPot/Projectile/Bounce");

        case SoundType.SOUND_DemonPotWobble:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/DemonPot/Wobble");

        case SoundType.SOUND_DemonPotDeath:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/DemonPot/Death");

        case SoundType.SOUND_SuicideGrountYell:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Grunt/SuicideGruntYell");

        case SoundType.SOUND_StalkerDashAttack:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Stalker/Attack/Dash");

        case SoundType.SOUND_StalkerThrowAttack:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Stalker/Attack/Throw");

        case SoundType.SOUND_StalkerHurt:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Stalker/Hurt");

        case SoundType.SOUND_StalkerDeath:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Stalker/Death");

        case SoundType.SOUND_GruntHurt:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Grunt/Hit/GruntTakeDMG");

        case SoundType.SOUND_GruntAttack:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Grunt/GruntAttack");

        case SoundType.SOUND_GruntDeath:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Grunt/GruntDeath");

        case SoundType.SOUND_AlchemistAttack:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Alch/Attack");

        case SoundType.SOUND_AlchemistLightningAttack:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Alch/Lightning");

        case SoundType.SOUND_AlchemistHurt:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Alch/Hurt");

        case SoundType.SOUND_AlchemistDeath:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Alch/Death");

        case SoundType.SOUND_WormPoisonCloud:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Worm/PoisonCloud");

        case SoundType.SOUND_WormEmerge:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Worm/WormEmerge");

        case SoundType.SOUND_WormSubmerge:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Worm/WormSubmerge");

        case SoundType.SOUND_WormAttack:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Worm/Attack/WormSwingAttack");

        case SoundType.SOUND_WormDeathSpray:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Worm/Spray");

        case SoundType.SOUND_WormDeath:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Worm/Death");

        case SoundType.SOUND_SpitWormWindup:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Worm/Attack/Spit");

        case SoundType.SOUND_SpitWormSpitting:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Worm/Attack/Spitting");

        // Egg break and worm spit hit both use the "WormSpit" attack folder.
        case SoundType.SOUND_EggBreak:
        case SoundType.SOUND_WormSpitHit:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Worm/Attack/WormSpit");

        case SoundType.SOUND_SpitWormHit:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Worm/Hit/SpitWorm");

        case SoundType.SOUND_WormHit:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Worm/Hit/Worm");

        // Three poof-in types share "Explosions/Poof/In".
        case SoundType.SOUND_AlchemistPoofIn:
        case SoundType.SOUND_EnemyPoofIn:
        case SoundType.SOUND_ItemPoofIn:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Explosions/Poof/In");

        // Only the alchemist and item types have a poof-out case. SOUND_EnemyPoofIn has no
        // matching out type here.
        case SoundType.SOUND_AlchemistPoofOut:
        case SoundType.SOUND_ItemPoofOut:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Explosions/Poof/Out");

        case SoundType.SOUND_BruteHurt:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Brute/Hit");

        case SoundType.SOUND_BrutePound:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Brute/Attacks/Pound");

        case SoundType.SOUND_BruteThrow:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Brute/Attacks/Throw");

        // The Balor shockwave hit shares the Brute "Rock" attack folder with the rock explosion.
        case SoundType.SOUND_BalorShockwaveHit:
        case SoundType.SOUND_BruteRockExplode:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Brute/Attacks/Rock");

        case SoundType.SOUND_BruteShockwave:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Brute/Attacks/ShockWave");

        case SoundType.SOUND_BruteDeath:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Enemies/Brute/Death");

        case SoundType.SOUND_UseBreath:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Misc/Breath");

        case SoundType.SOUND_BreakPot:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Misc/BreakIcePot");

        case SoundType.Sound_OpenChest:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Misc/OpenChest");

        case SoundType.SOUND_LockedChest:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Misc/LockedThings/LockedChest");

        case SoundType.SOUND_Unlocking:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Misc/LockedThings/Unlock");

        case SoundType.SOUND_ExitGust:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Misc/AlterWoosh");

        case SoundType.SOUND_NewDiscovery:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Misc/NewDiscovery");

        case SoundType.SOUND_UncoverAspect:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Misc/UncoverAspect");

        // Tlaloc rain and event room rain both resolve to "Misc/Rain".
        case SoundType.SOUND_TlalocRain:
        case SoundType.SOUND_EventRoomRain:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Misc/Rain");
            
        case SoundType.SOUND_JumpPad:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Misc/JumpPad");
                
        case SoundType.SOUND_BombFuseLit:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Misc/WickSizzle");

        case SoundType.SOUND_BarrelHit:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Misc/BarrelHit");

        case SoundType.SOUND_WholeHealthPickup:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/HealthPickup/Whole");

        case SoundType.SOUND_HalfHealthPickup:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/HealthPickup/Half");
        case SoundType.SOUND_HealthCrumble:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/HealthCrumble");
        case SoundType.SOUND_ArmorHearts:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/Armor");
            
        case SoundType.SOUND_KeyPickup:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/KeyPickup");

        case SoundType.SOUND_LinkSwordBeam:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/LinkSwordBeam");

        // Influence and stat pickups share one folder, "Items/InfluencePickup".
        case SoundType.SOUND_InfluencePickup:
        case SoundType.SOUND_StatPickup:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/InfluencePickup");
        case SoundType.SOUND_BreathPickup:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/BreathPickup");

        case SoundType.SOUND_NoMoney:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Misc/Shop/NoMoney");

        case SoundType.SOUND_GoldenStat:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Items/GoldenStat");

        case SoundType.SOUND_MenuOpen:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Menu/MenuOpen");

        case SoundType.SOUND_MenuClose:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Menu/MenuClose");

        case SoundType.SOUND_MenuTick:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Menu/MenuOptionChange");

        case SoundType.SOUND_MenuConfirm:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Menu/MenuConfirm");

        case SoundType.SOUND_MenuCancel:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Menu/MenuCancel");

        case SoundType.SOUND_MenuSocketAspect:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Menu/MenuSocket/Aspect");

        case SoundType.SOUND_BoxBreaking:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Misc/BreakGruntBox");

        case SoundType.SOUND_EquipSword:
                    return ResourcePaths.RandomResourceFromPath(SFX_ROOT + "Misc/EquipSword");
        // Any type with no case above throws, including music-only values such as SOUND_Intro. The
        // message names the enum member to show which case is missing.
        default: 
            throw new Exception("SFX path not set for sound type: " + a_type);
        }
    }

    /// <summary>
    /// Casts the enum to its integer value and tests it against twelve open intervals, returning
    /// the level of the first one that contains it. The intervals do not overlap, so the order of
    /// the checks does not change the result. Every bound is exclusive, so both endpoint values of
    /// each interval fall outside it. Example: value 50 passes 20 &lt; 50 &lt; 78 and returns 1.
    /// Value 174 fails 99 &lt; 174 &lt; 174, matches no later interval and reaches the throw.
    /// </summary>
    public static int GetPriority(this SoundType a_type)
    {
        // The result depends on SoundType's numeric values, not on member names. Inserting,
        // removing or reordering members in the enum shifts later values and can move them into
        // another level or out of every range.
        int type = (int)a_type;
        // Accepts 21 through 77. Values 20 and below fail every check in this method and end at
        // the throw.
        if (type > 20 && type < 78)
        {
            return 1;
        }
        // Accepts 80 through 97. Values 78 and 79 match neither this interval nor the one above,
        // and with no later interval they reach the throw.
        if (type > 79 && type < 98)
        {
            return 2;
        }
        // Accepts 100 through 173, the widest interval before the last two. Example: value 120
        // returns 3.
        if (type > 99 && type < 174)
        {
            return 3;
        }
        // Accepts only 176, 177 and 178.
        if (type > 175 && type < 179)
        {
            return 4;
        }
        // Accepts 181 through 184. Example: value 183 passes 180 < 183 < 185 and returns 5.
        if (type > 180 && type < 185)
        {
            return 5;
        }
        // Accepts 187, 188 and 189.
        if (type > 186 && type < 190)
        {
            return 6;
        }
        // Accepts 192 through 208.
        if (type > 191 && type < 209)
        {
            return 7;
        }
        if (type > 210 && type < 211)
        {
            return 8;
        }
        // Accepts 213 through 227.
        if (type > 212 && type < 228)
        {
            return 9;
        }
        // Accepts 230 through 277. Example: value 250 returns 10.
        if (type > 229 && type < 278)
        {
            return 10;
        }
        // Accepts 280 through 286.
        if (type > 279 && type < 287)
        {
            return 11;
        }
        // Accepts 289 through 326 and returns PRIORITY_LEVELS, which is 12. Value 327 and above
        // fall past this check.
        if (type > 288 && type < 327)
        {
            return PRIORITY_LEVELS;
        }

        // Reached for any value outside all twelve intervals: 20 and below, the endpoint values
        // between intervals such as 78, 79, 98 and 99, and 327 and above. The message includes the
        // enum member's name.
        throw new Exception("Sound type not defined inside a priority level: " + a_type);
    }
}
