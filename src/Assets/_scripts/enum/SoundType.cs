/// <summary>
/// Gives every sound a distinct integer, using each value from 0 to 328 exactly once. Paired marker
/// members split the values into groups: SOUND_BGMStart and SOUND_BGMEnd surround the music tracks,
/// twelve Min/Max pairs each surround a run of effects, and SOUND_Max comes last. Markers hold real
/// values like any other member, so a test such as Min &lt; v &amp;&amp; v &lt; Max picks exactly
/// the members listed between a pair. Because no integer in the span is free, adding a sound
/// anywhere but the end shifts every later value, including later markers and SOUND_Max.
/// </summary>
public enum SoundType
{
	/// <summary>
	/// Zero is the default value of any SoundType field or array element that is never assigned.
	/// </summary>
	SOUND_Invalid	= 0,
	/// <summary>
	/// BGMStart 1 and BGMEnd 19 enclose the 17 music entries 2 through 18, so SOUND_BGMStart &lt; v
	/// &amp;&amp; v &lt; SOUND_BGMEnd is true for exactly those tracks.
	/// </summary>
	SOUND_BGMStart	= 1,

	SOUND_Intro				= 2,
	SOUND_Spring			= 3,
	SOUND_SpringBoss		= 4,
	SOUND_Summer			= 5,
	SOUND_SummerBoss		= 6,
	SOUND_Fall				= 7,
	SOUND_FallBoss			= 8,
	SOUND_Winter			= 9,
	SOUND_WinterBoss		= 10,
	SOUND_Astral			= 11,
	SOUND_AstralBoss		= 12,
	SOUND_Victory			= 13,
	SOUND_Death				= 14,
	SOUND_Trial				= 15,
	SOUND_Shop				= 16,
	SOUND_MasherMetal		= 17,
	SOUND_Credits			= 18,

	/// <summary>
	/// BGMEnd 19 is directly followed by PriorityOneMin 20, so no sound lies between the music
	/// block and the first effect group.
	/// </summary>
	SOUND_BGMEnd			= 19,


	/// <summary>
	/// OneMin 20 and OneMax 78 enclose 57 values, 21 through 77; SOUND_UnlockNoise at 21 comes
	/// before the existing BOSS heading but is still in this range.
	/// </summary>
	SOUND_PriorityOneMin	= 20,

	SOUND_UnlockNoise				= 21,
// BOSS
	SOUND_BossFinalBossDeath		= 22,
	SOUND_BossFinalBossHurt			= 23,
	SOUND_BossFinalSwordSwing		= 24,
	SOUND_BossFinalSwordLaunchSwing	= 25,
	SOUND_BossFinalSwordWhirlwind	= 26,
	SOUND_BossFinalSpellSpinning	= 27,
	SOUND_BossFinalAspectDissolveIn	= 28,
	SOUND_BossFinalAspectDissolveOut= 29,
	SOUND_BossFinalAspectKomohoWave = 30,
	SOUND_BossFinalAspectLyssaShake = 31,

	SOUND_BossPlayerParrySetup		= 32,
	SOUND_BossPlayerParryWindup		= 33,
	SOUND_BossPlayerTheseusWindup	= 34,
	SOUND_BossPlayerTheseusBreathExhale	= 35,
	SOUND_BossPlayerGilgameshEarthquake	= 36,


	SOUND_BossHumbabaPunch			= 37,
	SOUND_BossHumbabaAstralTearShooting		= 38,
	SOUND_BossHumbabaAstralTearExploding	= 39,

	SOUND_BossSnailVomit			= 40,
	SOUND_BossSnailVomiting			= 41,
	SOUND_BossSnailPreVomiting		= 42,
	SOUND_BossSnailSimeBallTurnCorner	= 43,
	SOUND_BossSnailBirth			= 44,
	SOUND_BossSnailPound			= 45,
	SOUND_BossSnailPullingOut		= 46,

	SOUND_BossAcidRain				= 47,


	SOUND_BossAlchElectricBallCircle	= 48,
	SOUND_BossAlchElectricBallZigZag	= 49,
	SOUND_BossAlchFirePillar			= 50,
	SOUND_BossAlchIceSpikesRising		= 51,
	SOUND_BossAlchIceSpikesLowering		= 52,
	SOUND_BossAlchZap					= 53,
	SOUND_BossAlchStatic				= 54,

	SOUND_BossWormSwing				= 55,
	SOUND_BossWormSpittigLivingSpit	= 56,
	SOUND_BossWormHaulkingLivingSpit= 57,
	SOUND_BossWormLivingSpitImpact	= 58,
	SOUND_BossWormLivingSpitLifetime= 59,
	SOUND_BossWormMassSpitHaulking	= 60,
	SOUND_BossWormMassSpitSpitting	= 61,

	SOUND_BossWormEmerge			= 62,

	SOUND_BossTurretLaser				= 63,
	SOUND_BossTurretFireFartTwerk		= 64,
	SOUND_BossTurretShooting			= 65,

	SOUND_BossGruntyHurt				= 66,
	SOUND_BossGruntyAttack				= 67,
	SOUND_DiveBombAttackYell			= 68,
	SOUND_BossGruntyDeath				= 69,
	SOUND_BossGruntyTowerHit			= 70,
	SOUND_BossGruntyTowerTilting		= 71,

	SOUND_BossDragonAttack				= 72,
	SOUND_BossDragonHurt				= 73,
	SOUND_BossDragonDeath				= 74,

	/// <summary>
	/// These boss shield sounds, 75 and 76, are separate members from SOUND_ShieldBreak 146 and
	/// SOUND_ShieldHit 147, so choosing one selects group one rather than group three.
	/// </summary>
	SOUND_BossShieldBreak				= 75,
	SOUND_BossShieldHit					= 76,

	/// <summary>
	/// SOUND_BossFireBurnning 77 is distinct from SOUND_FireBurnning 177, which falls in group
	/// four.
	/// </summary>
	SOUND_BossFireBurnning				= 77,



	/// <summary>
	/// Every Max marker is followed directly by the next Min, here 78 then 79, so no two groups
	/// overlap and no value is left between them.
	/// </summary>
	SOUND_PriorityOneMax	= 78,



	/// <summary>
	/// Group two covers the 18 values 80 through 97.
	/// </summary>
	SOUND_PriorityTwoMin	= 79,


	SOUND_PlayerProjectileParrySuccess	= 80,

	SOUND_PlayerParrySuccess	= 81,

	SOUND_EnemyWeaponHit	= 82,	
	SOUND_PlayerWeaponHit	= 83,
	SOUND_PlayerLaunch		= 84,

	SOUND_PlayerTakeDamage	= 85,
	SOUND_GhatHurtCrit		= 86,
	SOUND_WholeHealthPickup	= 87,
	SOUND_HalfHealthPickup	= 88,
	SOUND_HealthCrumble		= 89,
	SOUND_ArmorHearts		= 90,
	SOUND_HealthCritical	= 91,
	SOUND_PlayerDeath		= 92,
	SOUND_GoldenStat		= 93,

	SOUND_ShivaDoubleDamage	= 94,
	SOUND_KaliBody			= 95,
	SOUND_ItzliBody			= 96,
	SOUND_LinkSwordBeam		= 97,


	SOUND_PriorityTwoMax		= 98,



	/// <summary>
	/// Group three covers 100 through 173, which is 74 values and the largest group.
	/// </summary>
	SOUND_PriorityThreeMin	= 99,


	SOUND_BossPlayerHurt	= 100,


	SOUND_BossSonOfGruntyShowoff	= 101,


	SOUND_BossCauldronBubbling		= 102,
	SOUND_BossAlchDrink				= 103,
	SOUND_BossAlchLaugh				= 104,
	SOUND_BossAlchHurt				= 105,
	SOUND_BossAlchDeath				= 106,



	SOUND_BossSnailScream			= 107,
	SOUND_BossSnailShuffle			= 108,
	SOUND_BossSnailSplashIn			= 109,
	SOUND_BossSnailSplashOut		= 110,
	SOUND_BossSnailPullingOutScream	= 111,
	SOUND_BossSnailPullingOutShort	= 112,
	SOUND_BossSnailDeathScream		= 113,

	SOUND_BossHumbabaHurt			= 114,
	SOUND_BossHumbabaRoarLong		= 115,
	SOUND_BossHumbabaRoarShort		= 116,

	SOUND_BossIceOrbSpawning		= 117,
	SOUND_BossIceOrbLifetime		= 118,
	SOUND_BossIceOrbHurt			= 119,
	SOUND_BossIceOrbDeath			= 120,
	SOUND_BossIceOrbShoot			= 121,

	SOUND_BossHumbabaEarthquake		= 122,



	SOUND_BossWormShowoff			= 123,
	SOUND_BossWormSubmerge			= 124,
	SOUND_BossWormLivingSpitBounce	= 125,
	SOUND_BossWormHurt				= 126,
	SOUND_BossWormDeath				= 127,
	SOUND_BossWormDeathSpray		= 128,

	SOUND_BossTurretShowOff			= 129,
	SOUND_BossTurretWallFlip		= 130,
	SOUND_BossTurretWindUp			= 131,
	SOUND_BossTurretWindDown		= 132,
	SOUND_BossTurretShock			= 133,
	SOUND_BossTurretShotDying		= 134,
	SOUND_BossTurretShield			= 135,
	SOUND_BossTurretHurt			= 136,
	SOUND_BossTurretDying			= 137,

	SOUND_BossGruntyTaunt					= 138,
	SOUND_BossGruntyTeeterLeft				= 139,
	SOUND_BossGruntyTeeterRight				= 140,
	SOUND_BossGruntyTeeterFallingTwoHits	= 141,
	SOUND_BossGruntyTeeterFallingNoHits		= 142,
	SOUND_BossGruntyTeeterFallingOneHit		= 143,

	SOUND_BossDragonRocks			= 144,
	SOUND_BossDragonPreEmerge		= 145,


	/// <summary>
	/// Unlike SOUND_BossShieldBreak and SOUND_BossShieldHit at 75 and 76, these two shield sounds
	/// fall inside group three.
	/// </summary>
	SOUND_ShieldBreak				= 146,
	SOUND_ShieldHit					= 147,


	SOUND_AlchemistAttack		= 148,
	SOUND_AlchemistLightningAttack	= 149,

	SOUND_FlyAttack					= 150,
	SOUND_SpitFlyAttack				= 151,
	SOUND_MamaFlyBirth				= 152,

	SOUND_FlySmallAttack			= 153,

	SOUND_StalkerDashAttack			= 154,
	SOUND_StalkerThrowAttack		= 155,

	SOUND_GruntAttack				= 156,

	SOUND_WormAttack				= 157,
	SOUND_SpitWormWindup			= 158,
	SOUND_SpitWormSpitting			= 159,
	SOUND_WormEmerge				= 160,
	SOUND_WormPoisonCloud			= 161,
	SOUND_SpitWormEmerge			= 162,

	SOUND_AlchemistPoofIn			= 163,
	SOUND_EnemyPoofIn				= 164,

	SOUND_BruteShockwave			= 165,
	SOUND_BrutePound				= 166,
	SOUND_BruteThrow				= 167,	
	SOUND_SuicideGrountYell			= 168,
	SOUND_BombFuseLit				= 169,
	SOUND_BarrelExplode				= 170,

	SOUND_FireJumping				= 171,

	SOUND_DemonPotProjectileBounce	= 172,

	SOUND_BoxBreaking				= 173,


	SOUND_PriorityThreeMax			= 174,


	/// <summary>
	/// Group four holds only the three values 176 to 178.
	/// </summary>
	SOUND_PriorityFourMin			= 175,




	SOUND_WormSpitHit				= 176,
	SOUND_FireBurnning				= 177,
	SOUND_PoisonCloud				= 178,

	SOUND_PriorityFourMax			= 179,




	/// <summary>
	/// Group five covers the four values 181 to 184.
	/// </summary>
	SOUND_PriorityFiveMin			= 180,


	SOUND_AlchemistPoofOut			= 181,

	SOUND_HachimanDodge				= 182,
	SOUND_HachimanMeleeUp			= 183,
	SOUND_HachimanSpellUp			= 184,

	SOUND_PriorityFiveMax			= 185,



	/// <summary>
	/// Group six covers the three values 187 to 189.
	/// </summary>
	SOUND_PrioritySixMin		= 186,

	SOUND_ArialCollisions			= 187,

	SOUND_SpikeImpale				= 188,
	SOUND_GroundImpacts				= 189,

	SOUND_PrioritySixMax			= 190,

	

	/// <summary>
	/// Group seven covers the 17 values 192 to 208.
	/// </summary>
	SOUND_PrioritySevenMin			= 191,



	SOUND_PlayerDash				= 192,
	SOUND_PlayerJump				= 193,
	SOUND_PlayerSpellHit			= 194,
	SOUND_JumpPad					= 195,
	SOUND_PlayerMeleeSwing			= 196,


	SOUND_BruteDeath				= 197,
	SOUND_AlchemistDeath			= 198,
	SOUND_FlyDeath					= 199,
	SOUND_SmallFlyDeath				= 200,
	SOUND_MamaFlyDeath				= 201,
	SOUND_GruntDeath				= 202,
	SOUND_StalkerDeath				= 203,
	SOUND_WormDeath					= 204,
	SOUND_WormDeathSpray			= 205,
	SOUND_DemonPotDeath				= 206,

	SOUND_GroundShuffle				= 207,
	SOUND_BruteRockExplode			= 208,


	SOUND_PrioritySevenMax			= 209,



	/// <summary>
	/// EightMin 210 and EightMax 211 are adjacent, so no member satisfies SOUND_PriorityEightMin
	/// &lt; v &amp;&amp; v &lt; SOUND_PriorityEightMax.
	/// </summary>
	SOUND_PriorityEightMin			= 210,


	SOUND_PriorityEightMax			= 211,




	/// <summary>
	/// Group nine covers the 15 values 213 to 227.
	/// </summary>
	SOUND_PrioritNineMin			= 212,


	SOUND_BruteHurt					= 213,
	SOUND_AlchemistHurt				= 214,
	SOUND_FlyHurt					= 215,
	SOUND_SmallFlyHurt				= 216,
	SOUND_MamaFlyHurt				= 217,
	SOUND_GruntHurt					= 218,
	SOUND_StalkerHurt				= 219,

	SOUND_WormSubmerge				= 220,
	SOUND_SpitWormSubmerge			= 221,

	SOUND_SpitWormHit				= 222,
	SOUND_WormHit					= 223,

	SOUND_EnemyPunchHit				= 224,
	SOUND_PlayerCastSpell			= 225,
	SOUND_PlayerParrySetup			= 226,

	SOUND_DemonPotWobble			= 227,

	SOUND_PriorityNineMax			= 228,


	/// <summary>
	/// Group ten covers the 48 values 230 to 277.
	/// </summary>
	SOUND_PriorityTenMin			= 229,





	SOUND_TlalocRain				= 230,
	SOUND_DemonPotProjectileLifetime	= 231,

	SOUND_KamohoSpell				= 232,
	SOUND_KamohoSword				= 233,
	SOUND_KamohoBody				= 234,

	SOUnD_LyssaSword				= 235,
	SOUnD_LyssaBody					= 236,

	SOUND_HermesLaunch				= 237,
	SOUND_HermesSword				= 238,

	SOUND_ZephyrusSword				= 239,
	SOUND_ZephyrusSpell				= 240,

	SOUND_GranBwaWindSpell			= 241,
	SOUND_GranBwaWindSword			= 242,
	SOUND_GranBwaBody				= 243,
	SOUND_GranBwaDotHit				= 244,

	SOUND_SerketBreath				= 245,

	SOUND_EnemyOnFire				= 246,

	SOUND_AgniExplosion				= 247,
	SOUND_AgniLightOnFire			= 248,

	SOUND_RaijinZap					= 249,
	SOUND_RaiginBody				= 250,

	SOUND_ShamashExplosion			= 251,
	SOUND_ShamashLaunchIgnite		= 252,
	SOUND_ShamashBlind				= 253,
	SOUND_ShamashBreath				= 254,

	SOUND_ShivaBody					= 255,
	SOUND_ShivaLaser				= 256,

	SOUND_SkadiSword				= 257,
	SOUND_SkadiBodyOn				= 258,
	SOUND_SkadiBodyOff				= 259,

	SOUND_LokiBreath				= 260,

	SOUND_ItzliSword				= 261,
	SOUND_ItzliSpell				= 262,

	Sound_IceHit					= 263,
	Sound_Smack						= 264,

	SOUND_TimatWave					= 265,
	SOUND_TimatSplash				= 266,


	SOUND_SerketBody				= 267,
	SOUND_SerketSpell				= 268,

	SOUND_SerketSword				= 269,

	SOUND_LivingSpitLifetime		= 270,


	SOUND_PoisonLooping				= 271,

	SOUND_LughWeaponThrow			= 272,
	SOUND_LughWeaponImpact			= 273,

	SOUND_BalorShockwaveHit			= 274,
	SOUND_BalorShockwave			= 275,

	SOUND_AstralTearShooting		= 276,
	SOUND_AstralTearExploding		= 277,

	SOUND_PriorityTenMax			= 278,



	/// <summary>
	/// Group eleven covers the seven values 280 to 286.
	/// </summary>
	SOUND_PriorityElevenMin			= 279,


	SOUND_BreakPot					= 280,

	SOUND_UseBreath					= 281,

	SOUND_BossIceOrbSpellHit		= 282,


	SOUND_CinematicWooshIn			= 283,
	SOUND_CinematicWooshOut			= 284,


	SOUND_ItemPoofIn				= 285,
	SOUND_ItemPoofOut				= 286,


	SOUND_PriorityElevenMax			= 287,




	/// <summary>
	/// Group twelve covers the 38 values 289 to 326.
	/// </summary>
	SOUND_PriorityTwelveMin			= 288,

	SOUND_EventRoomRain				= 289,

	SOUND_GambleRolling				= 290,
	SOUND_Fail						= 291,
	SOUND_Win						= 292,

	Sound_OpenChest					= 293,
	SOUND_LockedChest				= 294,
	SOUND_Unlocking					= 295,

	SOUND_BarrelHit					= 296,

	SOUND_EggBreak					= 297,

	SOUND_ExitGust					= 298,

	SOUND_KeyPickup					= 299,
	SOUND_InfluencePickup			= 300,

	SOUND_StatPickup				= 301,

	SOUND_NoMoney					= 302,



	SOUND_MenuOpen					= 303,
	SOUND_MenuClose					= 304,
	SOUND_MenuTick					= 305,
	SOUND_MenuConfirm				= 306,
	SOUND_MenuCancel				= 307,
	SOUND_MenuSocketAspect			= 308,
	/// <summary>
	/// The seven character menu grunts are not consecutive. Values 309 to 313 are followed by
	/// ClearThroat, Yawn and Sigh at 314 to 316, then Midas and Hanuman at 317 and 318. Adding 308
	/// to a PlayerType value reaches the first five grunts, for example PLAYER_Ghat 5 gives 313,
	/// but PLAYER_Midas 6 gives 314, which is SOUND_ClearThroat.
	/// </summary>
	SOUND_MenuMenmonGrunt			= 309,
	SOUND_MenuTheseusGrunt			= 310,
	SOUND_MenuGilgameshGrunt		= 311,
	SOUND_MenuChulainnGrunt			= 312,
	SOUND_MenuGhatGrunt				= 313,

	SOUND_ClearThroat				= 314,
	SOUND_Yawn						= 315,
	SOUND_Sigh						= 316,

	SOUND_MenuMidasGrunt			= 317,
	SOUND_MenuHanumanGrunt			= 318,



	SOUND_ShamashFire				= 319,

	SOUND_Fortuna					= 320,
	SOUND_BreathPickup				= 321,

	SOUND_NewDiscovery				= 322,



	SOUND_UncoverAspect				= 323,



	SOUND_SpikeCorpseImpale			= 324,
	SOUND_ShivaLifetime				= 325,

	SOUND_EquipSword				= 326,




	/// <summary>
	/// TwelveMax 327 is the last marker and is directly followed by SOUND_Max.
	/// </summary>
	SOUND_PriorityTwelveMax			= 327,


	/// <summary>
	/// 328 equals the number of values 0 through 327, so an array of length (int)SOUND_Max has one
	/// slot for every member below SOUND_Max.
	/// </summary>
	SOUND_Max = 328,
}
