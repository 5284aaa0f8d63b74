/*
 * Turns a designer-set list of archetypes into one spawned enemy at this object's position and
 * reports that enemy's point value to the caller. SpawnEnemy picks an entry from SpawnTypes with
 * equal odds. It then calls either a concrete spawn method or a group method. A group method
 * passes a weight table and a matching function table to SpawnRandomWeighted. Concrete methods
 * check the level number, may shift the behaviour level or choose a variant prefab, and send each
 * enemy they create through InstantiateEnemy. A return of 0, whether or not something was created,
 * makes the weighted picker draw again.
 */
using UnityEngine;

public class ArchetypeSpawner : MonoBehaviour
{
    /// <summary>
    /// Group values such as FlyingEnemy, GroundEnemyLarge, GroundEnemySmall, RangedEnemy,
    /// SmallGroundOrFlying and WormEnemy are resolved by weighted random choice. The remaining
    /// values, except Invalid, each map to one concrete spawn method.
    /// </summary>
    public enum Archetype
    {
        Invalid,
        Brute,
        Fly,
        Grunt,
        Worm,
        SpitWorm,
        SpitFly,
        Suicide,
        Alchemist,
        Stalker,
        FlyingEnemy,//Fly, SpitFly, Alchemist, MamaFly(rare)
        GroundEnemyLarge,//Brute, Worm, SpitWorm, Stalker, Grunt, Suicide
        GroundEnemySmall,//Grunt, GruntMage, Stalker, Suicide, DemonPot
        RangedEnemy,//SpitWorm, GruntMage, SpitFly, Alchemist       
        SmallGroundOrFlying,
        WormEnemy, //Worm, Spitworm
        GruntMage,
        MamaFly,
        DemonPot,
    }

    /// <summary>
    /// Each entry is equally likely per SpawnEnemy call, so listing an archetype twice doubles its
    /// chance. An empty array makes SpawnEnemy return 0 and makes OnDrawGizmos draw gray.
    /// </summary>
    public Archetype[] SpawnTypes;

    /// <summary>
    /// Set in Awake and read by GetTotalLuck, which SpawnGrunt calls on every grunt spawn.
    /// </summary>
    private GameManager m_gameManager;

    /// <summary>
    /// Used three ways: as the 10% chance to shift an enemy's behaviour level by up to two, as the
    /// 10% chance to swap a fly for its love-bug variant, and as the per-level slope of the Grunt
    /// versus ShieldGrunt chance.
    /// </summary>
    private const float ENEMY_LEVEL_FLUCTUATION_CHANCE = 0.1f; // Applies for most enemy typees

    // Use this for initialization
    private void Awake()
    {
        // Expects an object tagged GameManager that carries a GameManager component.
        m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    }

    /// <summary>
    /// Sums luck over player slots 0 to NumPlayers - 1. Empty slots and objects without a Player
    /// component are skipped, so with no players the result is 0.
    /// </summary>
    private float GetTotalLuck()
    {
        float totalLuck = 0.0f;
        for (int player = 0; player < m_gameManager.NumPlayers; player++)
        {
            if (m_gameManager.ActivePlayers[player] != null)
            {
                Player luckyBoy = m_gameManager.ActivePlayers[player].GetComponent<Player>();
                if (luckyBoy != null)
                {
                    totalLuck += luckyBoy.GetTotalLuck();
                }
            }
        }
        return totalLuck;
    }

    /// <summary>
    /// Shared signature of every concrete and group spawn method, so they can sit in arrays and be
    /// called by index from SpawnRandomWeighted.
    /// </summary>
    private delegate int SpawnFunction(Module a_module, int a_levelNumber, float a_difficultyScaler);

    //Spawns enemy from enum provided by the archetype spawnable
    //Returns the enemy "Points" as defined by the level designers
    public int SpawnEnemy(Module a_module, int a_levelNumber, float a_difficultyScaler)
    {
        // Without this guard, the random pick below would read index 0 of an empty array.
        if (SpawnTypes.Length == 0)
        {
            return 0;
        }
        //Pick a random thing from the list to be spawned.
        Archetype archetypeToSpawn = SpawnTypes[UnityEngine.Random.Range(0, SpawnTypes.Length)];

        // Every case forwards the same three arguments and returns the points the chosen method
        // reports. A concrete method may still return 0 when the level is below its minimum.
        switch (archetypeToSpawn)
        {
            case Archetype.Brute:
                return SpawnBrute(a_module, a_levelNumber, a_difficultyScaler);
            case Archetype.Fly:
                return SpawnFly(a_module, a_levelNumber, a_difficultyScaler);
            case Archetype.Grunt:
                return SpawnGrunt(a_module, a_levelNumber, a_difficultyScaler);
            case Archetype.GruntMage:
                return SpawnGruntMage(a_module, a_levelNumber, a_difficultyScaler);
            case Archetype.MamaFly:
                return SpawnMamaFly(a_module, a_levelNumber, a_difficultyScaler);
            case Archetype.Worm:
                return SpawnWorm(a_module, a_levelNumber, a_difficultyScaler);
            case Archetype.SpitWorm:
                return SpawnSpitWorm(a_module, a_levelNumber, a_difficultyScaler);
            case Archetype.SpitFly:
                return SpawnSpitFly(a_module, a_levelNumber, a_difficultyScaler);
            case Archetype.Suicide:
                return SpawnSuicide(a_module, a_levelNumber, a_difficultyScaler);
            case Archetype.Alchemist:
                return SpawnAlchemist(a_module, a_levelNumber, a_difficultyScaler);
            case Archetype.Stalker:
                return SpawnStalker(a_module, a_levelNumber, a_difficultyScaler);
            case Archetype.FlyingEnemy:
                return SpawnFlyingEnemy(a_module, a_levelNumber, a_difficultyScaler);
            case Archetype.GroundEnemySmall:
                return SpawnGroundEnemySmall(a_module, a_levelNumber, a_difficultyScaler);
            case Archetype.GroundEnemyLarge:
                return SpawnGroundEnemyLarge(a_module, a_levelNumber, a_difficultyScaler);
            case Archetype.RangedEnemy:
                return SpawnRangedEnemy(a_module, a_levelNumber, a_difficultyScaler);
            case Archetype.SmallGroundOrFlying:
                return SpawnSmallGroundOrFlying(a_module, a_levelNumber, a_difficultyScaler);
            case Archetype.WormEnemy:
                return SpawnWormEnemy(a_module, a_levelNumber, a_difficultyScaler);
            case Archetype.DemonPot:
                return SpawnDemonPot(a_module, a_levelNumber, a_difficultyScaler);
            // Reached for Invalid, the only value without a case; it logs an error and the method
            // returns 0.
            default:
                Debug.LogError("未设定产生点的原型");
                break;
        }

        return 0;
    }

    /// <summary>
    /// Worm and SpitWorm have even odds. Neither has a level gate and both return nonzero points,
    /// so the first draw always ends the loop.
    /// </summary>
    private int SpawnWormEnemy(Module a_module, int a_levelNumber, float a_difficultyScaler)
    {
        //Determines when the things get spawned.
       int[] SpawnWeights = {
                                 1,              //SpawnWorm
                                 1               //SpawnSpitWorm
                             };
       //This is the datastructure used to execute functions with an array index.
       SpawnFunction[] SpawnFuncs = {
                                        new SpawnFunction(SpawnWorm),
                                        new SpawnFunction(SpawnSpitWorm)
                                    };

       return SpawnRandomWeighted(a_module, a_levelNumber, a_difficultyScaler, SpawnWeights, SpawnFuncs);
    }
    /// <summary>
    /// Weights total 27, so Grunt, Stalker, Fly and SpitFly each start at 5/27. Stalker and SpitFly
    /// return 0 below level 3, and Alchemist below level 5. At low levels those picks are removed
    /// and the draw repeats among the rest.
    /// </summary>
    private int SpawnSmallGroundOrFlying(Module a_module, int a_levelNumber, float a_difficultyScaler)
    {
        //Determines when the things get spawned.
        int[] SpawnWeights = {
                                 5,              //SpawnGrunt
                                 3,              //SpawnGruntMage
                                 5,              //SpawnStalker
                                 1,              //SpawnSuicide
                                 5,              //SpawnFly
                                 5,              //SpawnSpitFly
                                 3               //SpawnAlchemist
                             };
        //This is the datastructure used to execute functions with an array index.
        SpawnFunction[] SpawnFuncs = {
                                        new SpawnFunction(SpawnGrunt),
                                        new SpawnFunction(SpawnGruntMage),
                                        new SpawnFunction(SpawnStalker),
                                        new SpawnFunction(SpawnSuicide),
                                        new SpawnFunction(SpawnFly),
                                        new SpawnFunction(SpawnSpitFly),
                                        new SpawnFunction(SpawnAlchemist)
                                    };

        return SpawnRandomWeighted(a_module, a_levelNumber, a_difficultyScaler, SpawnWeights, SpawnFuncs);
    }

    /// <summary>
    /// Weights total 15, so SpitWorm starts at 8/15. Below level 3, SpitFly and Alchemist return 0
    /// and are redrawn; SpitWorm and GruntMage always yield points.
    /// </summary>
    private int SpawnRangedEnemy(Module a_module, int a_levelNumber, float a_difficultyScaler)
    {
        //Determines when the things get spawned.
        int[] SpawnWeights = {
                                 8,             //SpawnSpitWorm
                                 5,             //SpawnGruntMage
                                 1,             //SpawnSpitFly
                                 1              //SpawnAlchemist
                             };
        //This is the datastructure used to execute functions with an array index.
        SpawnFunction[] SpawnFuncs = {
                                         new SpawnFunction(SpawnSpitWorm),
                                         new SpawnFunction(SpawnGruntMage),
                                         new SpawnFunction(SpawnSpitFly),
                                         new SpawnFunction(SpawnAlchemist)
                                     };

        return SpawnRandomWeighted(a_module, a_levelNumber, a_difficultyScaler, SpawnWeights, SpawnFuncs);
    }

    /// <summary>
    /// Weights total 28, so Brute starts at 10/28. Below level 4 a Brute pick spawns nothing and
    /// returns 0; its weight is zeroed and the draw repeats over the remaining 18. Stalker does the
    /// same below level 3.
    /// </summary>
    private int SpawnGroundEnemyLarge(Module a_module, int a_levelNumber, float a_difficultyScaler)
    {
         //Determines when the things get spawned.
       int[] SpawnWeights = {
                                 10,            //SpawnBrute
                                 7,             //SpawnWorm
                                 4,             //SpawnSpitWorm
	                         3,             //SpawnStalker
                                 3,             //SpawnGrunt
                                 1              //SpawnSuicide
                             };
       //This is the datastructure used to execute functions with an array index.
       SpawnFunction[] SpawnFuncs = {
                                        new SpawnFunction(SpawnBrute), 
                                        new SpawnFunction(SpawnWorm), 
                                        new SpawnFunction(SpawnSpitWorm),
                                        new SpawnFunction(SpawnStalker),
                                        new SpawnFunction(SpawnGrunt), 
                                        new SpawnFunction(SpawnSuicide) 
                                    };
       
       return SpawnRandomWeighted(a_module, a_levelNumber, a_difficultyScaler, SpawnWeights, SpawnFuncs);
    }

    /// <summary>
    /// Weights total 23. DemonPot returns 0 even when it spawns, so picking it at level 2 or above
    /// leaves the pot in the room and triggers another draw among the other four, producing a
    /// second enemy.
    /// </summary>
    private int SpawnGroundEnemySmall(Module a_module, int a_levelNumber, float a_difficultyScaler)
    {
        //Determines when the things get spawned.
        int[] SpawnWeights = {
                                 10,             //SpawnGrunt
                                 4,              //SpawnGruntMage           
                                 6,              //SpawnStalker
                                 2,              //SpawnSuicide
                                 1               //DemonPot
                             };
        //This is the datastructure used to execute functions with an array index
        SpawnFunction[] SpawnFuncs = {
                                        new SpawnFunction(SpawnGrunt),
                                        new SpawnFunction(SpawnGruntMage),
                                        new SpawnFunction(SpawnStalker),
                                        new SpawnFunction(SpawnSuicide),
                                        new SpawnFunction(SpawnDemonPot)
                                    };

        return SpawnRandomWeighted(a_module, a_levelNumber, a_difficultyScaler, SpawnWeights, SpawnFuncs);
    }

    /// <summary>
    /// Weights total 21, so MamaFly starts at 1/21. At levels 1 and 2, SpitFly, Alchemist and
    /// MamaFly all return 0, so repeated draws settle on Fly.
    /// </summary>
    private int SpawnFlyingEnemy(Module a_module, int a_levelNumber, float a_difficultyScaler)
    {
        //Determines when the things get spawned.
       int[] SpawnWeights = {
                                 8,              //SpawnFly
                                 8,              //SpawnSpitFly
                                 4,              //SpawnAlchemist
                                 1               //SpawnMamaFly
                             };
       //This is the datastructure used to execute functions with an array index.
       SpawnFunction[] SpawnFuncs = {
                                        new SpawnFunction(SpawnFly),
                                        new SpawnFunction(SpawnSpitFly),
                                        new SpawnFunction(SpawnAlchemist),
                                        new SpawnFunction(SpawnMamaFly)
                                    };
        
       return SpawnRandomWeighted(a_module, a_levelNumber, a_difficultyScaler, SpawnWeights, SpawnFuncs);
    }

    /// <summary>
    /// Requires level 5 or above. Levels 5 and 6 always use the plain Alchemist. From level 7 the
    /// integer roll gives 0, 1 or 2, choosing plain, lightning or ice with equal odds.
    /// </summary>
    private int SpawnAlchemist(Module a_module, int a_levelNumber, float a_difficultyScaler)
    {
        if (a_levelNumber < 5)
        {
            return 0;
        }

        int rngModifier = 0;
        if (a_levelNumber >= 7 )
        {
            rngModifier = Random.Range(0, 3);
        }
        switch (rngModifier)
        {
            case 0:
                InstantiateEnemy(a_module, "Characters/Enemies/Alchemist", a_levelNumber, a_difficultyScaler);
                break;
            case 1:
                InstantiateEnemy(a_module, "Characters/Enemies/LightningAlchemist", a_levelNumber, a_difficultyScaler);
                break;
            case 2:
                InstantiateEnemy(a_module, "Characters/Enemies/IceAlchemist", a_levelNumber, a_difficultyScaler);
                break;
            default:
                InstantiateEnemy(a_module, "Characters/Enemies/Alchemist", a_levelNumber, a_difficultyScaler);
                break;           
        }
        // Points fall as levels rise: 12 at level 5, 10 at levels 6 and 7, and 8 from level 8
        // upward.
        if (a_levelNumber == 5)
        {
            return 12;
        }
        else if (a_levelNumber == 6 || a_levelNumber == 7)
        {
            return 10;
        }
        return 8;
    }

    /// <summary>
    /// Appears from level 3 and is worth a flat 9 points, whatever level shift is applied.
    /// </summary>
    private int SpawnStalker(Module a_module, int a_levelNumber, float a_difficultyScaler)
    {
        if (a_levelNumber < 3)
        {
            return 0;
        }
        int levelModifier = a_levelNumber;
        if (UnityEngine.Random.Range(0.0f, 1.0f) < ENEMY_LEVEL_FLUCTUATION_CHANCE)
        {
            // The integer Random.Range(-2, 3) yields -2 to 2, and clamping keeps the result in 1
            // to 9. For example, level 8 plus 2 gives 10, which becomes 9.
            levelModifier = Mathf.Clamp(a_levelNumber + UnityEngine.Random.Range(-2, 3), 1, 9);
        }

        InstantiateEnemy(a_module, "Characters/Enemies/Stalker", levelModifier, a_difficultyScaler);
        return 9;
    }

    /// <summary>
    /// Appears from level 3 with no level shift and is worth 9 points.
    /// </summary>
    private int SpawnSpitFly(Module a_module, int a_levelNumber, float a_difficultyScaler)
    {
        if (a_levelNumber < 3)
        {
            return 0;
        }

        InstantiateEnemy(a_module, "Characters/Enemies/SpitFly", a_levelNumber, a_difficultyScaler);
        return 9;
    }

    private int SpawnSuicide(Module a_module, int a_levelNumber, float a_difficultyScaler)
    {
        // The integer upper bound is exclusive, so the roll spans level-2 to level+1 before
        // clamping. At level 5 that is 3 to 6: a 3 gives SuicideGrunt, and 4 to 6 give a 50/50
        // split between the fast and burning variants. The roll only chooses the prefab; each
        // spawn uses the unmodified level.
        int random = Mathf.Clamp(UnityEngine.Random.Range(a_levelNumber - 2, a_levelNumber + 2), 1, 9);
        switch (random)
        {
            case 0:
            case 1:
            case 2:
            case 3:
                InstantiateEnemy(a_module, "Characters/Enemies/SuicideGrunt", a_levelNumber, a_difficultyScaler);
                break;
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
                if (DravalixMath.FiftyFifty())
                {
                    InstantiateEnemy(a_module, "Characters/Enemies/SuicideGruntFast", a_levelNumber, a_difficultyScaler);
                }
                else
                {
                    InstantiateEnemy(a_module, "Characters/Enemies/BurningSuicideGrunt", a_levelNumber, a_difficultyScaler);
                }
                break;
        }
        // Every variant is worth a flat 3 points.
        return 3;
    }

    private int SpawnSpitWorm(Module a_module, int a_levelNumber, float a_difficultyScaler)
    {
        InstantiateEnemy(a_module, "Characters/Enemies/SpitWorm", a_levelNumber, a_difficultyScaler);
        return 6;
    }

    /// <summary>
    /// Appears from level 4, uses the same 10% level shift as Stalker, and is worth 11 points.
    /// </summary>
    private int SpawnBrute(Module a_module, int a_levelNumber, float a_difficultyScaler)
    {
        if (a_levelNumber < 4)
        {
            return 0;
        }

        int levelModifier = a_levelNumber;
        if (UnityEngine.Random.Range(0.0f, 1.0f) < ENEMY_LEVEL_FLUCTUATION_CHANCE)
        {

            levelModifier = Mathf.Clamp(a_levelNumber + UnityEngine.Random.Range(-2, 3), 1, 9);
        }

        InstantiateEnemy(a_module, "Characters/Enemies/Brute", levelModifier, a_difficultyScaler);
        return 11;
    }

    /// <summary>
    /// From level 2 a pot is spawned, but both branches return 0 points.
    /// </summary>
    private int SpawnDemonPot(Module a_module, int a_levelNumber, float a_difficultyScaler)
    {
        if (a_levelNumber < 2)
        {
            return 0;
        }

        InstantiateEnemy(a_module, "Characters/Enemies/DemonPot", a_levelNumber, a_difficultyScaler);
        return 0;
    }
    private int SpawnGrunt(Module a_module, int a_levelNumber, float a_difficultyScaler)
    {
        int levelModifier = a_levelNumber;
        if (UnityEngine.Random.Range(0.0f, 1.0f) < ENEMY_LEVEL_FLUCTUATION_CHANCE)
        {
            levelModifier = Mathf.Clamp(a_levelNumber + UnityEngine.Random.Range(-2, 3), 1, 9);
        }

        // The golden chance is 1% plus a quarter of total player luck; for example, luck 0.2 gives
        // 6%. A golden grunt always gets behaviour level 6, but its points still use
        // levelModifier.
        if (UnityEngine.Random.Range(0.0f, 1.0f) <= 0.01f + GetTotalLuck() * 0.25f)
        {
            InstantiateEnemy(a_module, "Characters/Enemies/GoldenGrunt", 6, a_difficultyScaler);
        }
        else if (UnityEngine.Random.Range(0.0f, 1.0f) <= 1.1f - (a_levelNumber * ENEMY_LEVEL_FLUCTUATION_CHANCE))
        {
            // A fresh roll passes with probability 1.1 minus 0.1 times the level: 1.0 at level 1,
            // 0.6 at level 5 and 0.2 at level 9. Failed rolls become ShieldGrunt.
            InstantiateEnemy(a_module, "Characters/Enemies/Grunt", levelModifier, a_difficultyScaler);
        }
        else
        {
            InstantiateEnemy(a_module, "Characters/Enemies/ShieldGrunt", levelModifier, a_difficultyScaler);
        }
        // Points follow the shifted level; for example, level 4 shifted to 6 gives 9.
        return 3 + levelModifier;
    }

    private int SpawnGruntMage(Module a_module, int a_levelNumber, float a_difficultyScaler)
    {
        int levelModifier = a_levelNumber;

        if (UnityEngine.Random.Range(0.0f, 1.0f) < ENEMY_LEVEL_FLUCTUATION_CHANCE)
        {
            levelModifier = Mathf.Clamp(a_levelNumber + UnityEngine.Random.Range(-2, 3), 1, 9);
        }

        // The plain chance is 1.1 minus 0.05 times the level. Every mage up to level 2 is plain,
        // while 35% are shielded at level 9.
        if (UnityEngine.Random.Range(0.0f, 1.0f) <= 1.1f - (a_levelNumber * 0.05f))
        {
            InstantiateEnemy(a_module, "Characters/Enemies/GruntMage", levelModifier, a_difficultyScaler);
        }
        else
        {
            InstantiateEnemy(a_module, "Characters/Enemies/ShieldGruntMage", levelModifier, a_difficultyScaler);
        }
        // Worth 5 plus the shifted level, for example 7 at level 2 without a shift.
        return 5 + levelModifier;
    }

    /// <summary>
    /// Absent below level 4. It is worth 15 points at levels 4 to 6 and 12 at levels 7 to 9. A
    /// level outside 1 to 9 spawns nothing and returns 0.
    /// </summary>
    private int SpawnMamaFly(Module a_module, int a_levelNumber, float a_difficultyScaler)
    {
        switch (a_levelNumber)
        {
            case 1:
            case 2:
            case 3:
                return 0;
            case 4:
            case 5:
            case 6:
                InstantiateEnemy(a_module, "Characters/Enemies/MamaFly", a_levelNumber, a_difficultyScaler);
                return 15;
            case 7:
            case 8:
            case 9:
                InstantiateEnemy(a_module, "Characters/Enemies/MamaFly", a_levelNumber, a_difficultyScaler);
                return 12;
        }
        return 0;
    }
    private int SpawnFly(Module a_module, int a_levelNumber, float a_difficultyScaler)
    {
        switch (a_levelNumber)
        {
            // Level 1 always spawns a small fly worth 6 points; 10% of them are LoveBugSmall.
            case 1:
                if (UnityEngine.Random.Range(0.0f, 1.0f) >= ENEMY_LEVEL_FLUCTUATION_CHANCE)
                {
                    InstantiateEnemy(a_module, "Characters/Enemies/FlySmall", a_levelNumber, a_difficultyScaler);
                }
                else
                {
                    InstantiateEnemy(a_module, "Characters/Enemies/LoveBugSmall", a_levelNumber, a_difficultyScaler);
                }
                return 6;
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
                // The small-fly branch needs a roll above (level - 1) × 0.25. That is about 75% at
                // level 2, 50% at level 3 and 25% at level 4. At levels 5 and 6 the threshold is
                // 1.0 or more, which the roll can't exceed, so the full-size branch is always
                // taken.
                if (UnityEngine.Random.Range(0.0f, 1.0f) > (a_levelNumber - 1.0f) * 0.25f)
                {
                    if (UnityEngine.Random.Range(0.0f, 1.0f) >= ENEMY_LEVEL_FLUCTUATION_CHANCE)
                    {
                        InstantiateEnemy(a_module, "Characters/Enemies/FlySmall", a_levelNumber, a_difficultyScaler);
                    }
                    else
                    {
                        InstantiateEnemy(a_module, "Characters/Enemies/LoveBugSmall", a_levelNumber, a_difficultyScaler);
                    }
                    // Small flies are worth less as levels rise: 4 at level 2, 2 at level 3 and 1
                    // at level 4.
                    if (a_levelNumber == 2)
                    {
                        return 4;
                    }
                    else if (a_levelNumber == 3)
                    {
                        return 2;
                    }
                    return 1;
                }
                else
                {
                    // The FireFly chance is (level - 2) × 0.05, so 0 at level 2 and 20% at level
                    // 6. Otherwise a regular Fly is spawned. Either way there is a 10% love-bug
                    // swap.
                    if (UnityEngine.Random.Range(0.0f, 1.0f) < (a_levelNumber - 2.0f) * 0.05f)
                    {
                        if (UnityEngine.Random.Range(0.0f, 1.0f) >= ENEMY_LEVEL_FLUCTUATION_CHANCE)
                        {
                            InstantiateEnemy(a_module, "Characters/Enemies/FireFly", a_levelNumber, a_difficultyScaler);
                        }
                        else
                        {
                            InstantiateEnemy(a_module, "Characters/Enemies/LoveBugBurning", a_levelNumber, a_difficultyScaler);
                        }
                        return 4;
                    }
                    else
                    {
                        if (UnityEngine.Random.Range(0.0f, 1.0f) >= ENEMY_LEVEL_FLUCTUATION_CHANCE)
                        {
                            InstantiateEnemy(a_module, "Characters/Enemies/Fly", a_levelNumber, a_difficultyScaler);
                        }
                        else
                        {
                            InstantiateEnemy(a_module, "Characters/Enemies/LoveBug", a_levelNumber, a_difficultyScaler);
                        }
                        return 3;
                    }
                }
            case 7:
            case 8:
            case 9:
                // The same split continues here: fire flies are 25% at level 7, rising to 35% at
                // level 9, and no small flies appear at these levels.
                if (UnityEngine.Random.Range(0.0f, 1.0f) < (a_levelNumber - 2) * 0.05f)
                {
                    if (UnityEngine.Random.Range(0.0f, 1.0f) >= ENEMY_LEVEL_FLUCTUATION_CHANCE)
                    {
                        InstantiateEnemy(a_module, "Characters/Enemies/FireFly", a_levelNumber, a_difficultyScaler);
                    }
                    else
                    {
                        InstantiateEnemy(a_module, "Characters/Enemies/LoveBugBurning", a_levelNumber, a_difficultyScaler);
                    }
                    return 4;
                }
                else
                {
                    if (UnityEngine.Random.Range(0.0f, 1.0f) >= ENEMY_LEVEL_FLUCTUATION_CHANCE)
                    {
                        InstantiateEnemy(a_module, "Characters/Enemies/Fly", a_levelNumber, a_difficultyScaler);
                    }
                    else
                    {
                        InstantiateEnemy(a_module, "Characters/Enemies/LoveBug", a_levelNumber, a_difficultyScaler);
                    }
                    return 3;
                }
        }
        // Levels outside 1 to 9 spawn nothing.
        return 0;
    }

    private int SpawnWorm(Module a_module, int a_levelNumber, float a_difficultyScaler)
    {
        InstantiateEnemy(a_module, "Characters/Enemies/Worm", a_levelNumber, a_difficultyScaler);
        return 5;
    }

    /// <summary>
    /// Picks an index with probability proportional to its weight and calls that function. It
    /// repeats until a call returns nonzero points or every weight is used up, returning 0 in the
    /// latter case. SpawnWeights is modified in place, so each caller builds a new array per call.
    /// </summary>
    private int SpawnRandomWeighted(Module a_module, int a_levelNumber, float a_difficultyScaler, int[] SpawnWeights, SpawnFunction[] SpawnFuncs)
    {
        int pointsSpawned = 0;
        int pointWeights = 0;
        //Weight check
        foreach (int weight in SpawnWeights)
        {
            pointWeights += weight;
        }
        while (pointsSpawned == 0 && pointWeights > 0)
        {
            // The roll stays below the total because the integer upper bound is exclusive. With
            // weights 10, 7, 4 the total is 21. A roll of 12 gives 12 - 10 = 2, then 2 - 7 = -5,
            // which selects index 1.
            int random = UnityEngine.Random.Range(0, pointWeights);
            for (int i = 0; i < SpawnWeights.Length; i++)
            {
                random -= SpawnWeights[i];
                if (random < 0)
                {
                    pointsSpawned = SpawnFuncs[i].Invoke(a_module, a_levelNumber, a_difficultyScaler);
                    // Zeroing the used entry and shrinking the total keeps later rolls in range.
                    // It also stops an option that returned 0 from being picked again, so the loop
                    // makes at most one call per nonzero weight.
                    pointWeights -= SpawnWeights[i];
                    SpawnWeights[i] = 0;
                    break;
                }
            }
        }
        return pointsSpawned;
    }

    // Spawns enemy, sets its behavior level, and tells the module about it
    private void InstantiateEnemy(Module a_module, string a_path, int a_behaviorLevel, float a_difficultyScaler)
    {
        // Loads the prefab by path from Resources and places it at the spawner. The prefab needs
        // both Enemy and Character components for the next two lines.
        GameObject enemy = Instantiate(Resources.Load(a_path), transform.position, Quaternion.identity) as GameObject;
        // The behaviour level can differ from the module's level number because of the random
        // shift or the Golden Grunt's fixed 6.
        enemy.GetComponent<Enemy>().DifficultyLevel = a_behaviorLevel;
        enemy.GetComponent<Character>().MoveToOptimalPosition(transform.position, Direction.DIRECTION_None);

        // Registers the enemy with the module so the room's enemy count includes it.
        a_module.UpdateCurrentEnemyRoomCount(enemy);
    }

    public void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        if (SpawnTypes.Length == 0)
        {
            Gizmos.color = Color.gray;
        }
        // The last entry that is a listed group or Invalid sets the color. Concrete archetypes
        // leave the earlier color in place, which is cyan if nothing matched.
        for (int i = 0; i < SpawnTypes.Length; i++)
        {
            if (SpawnTypes[i] == Archetype.WormEnemy)
            {
                Gizmos.color = Color.yellow;
            }
            else if (SpawnTypes[i] == Archetype.FlyingEnemy)
            {
                Gizmos.color = Color.green;
            }
            else if (SpawnTypes[i] == Archetype.GroundEnemyLarge)
            {
                Gizmos.color = Color.red;
            }
            else if (SpawnTypes[i] == Archetype.RangedEnemy)
            {
                Gizmos.color = Color.magenta;
            }
            else if (SpawnTypes[i] == Archetype.SmallGroundOrFlying)
            {
                Gizmos.color = Color.white;
            }
            else if (SpawnTypes[i] == Archetype.Invalid)
            {
                Gizmos.color = Color.gray;
            }
        }
        Gizmos.DrawSphere(transform.position, 2.5f);
    }
}
