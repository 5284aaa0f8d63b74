/*
 * Collects the unlocks earned during a playthrough in a static pending list and commits them
 * later. The check methods compare persistent progress with the current astral boss: bosses
 * defeated, games won with a character, influence, spells equipped and aspect definition totals.
 * Matches are queued through AddUnlock, which drops duplicates and anything already unlocked.
 * Reset clears the state and reruns every check through CheckMissedUnlocks. UnlockList first locks
 * the recorded character and then unlocks each pending entry. UnlockType categories are the values
 * strictly between their Start and End marker values.
 */
using UnityEngine;
using System.Collections.Generic;

public static class UnlockManager
{

    public const int INFLUENCE_AMOUNT_TO_UNLOCK_MIDAS = 3000;
    public const int SPELL_EQUIP_AMOUNT_TO_UNLOCK_GHAT = 5;

    /// <summary>
    /// Aspect tiers: six aspects at 3 points each (18), six at 4 each (24), then three at 5 each
    /// (15). That gives 57 points in all, the hard-coded ceiling in CheckAspectDefinitionCount.
    /// </summary>
    public const int AMOUNT_TO_UNLOCK_ASPECT_I = 3;
    public const int AMOUNT_TO_UNLOCK_ASPECT_II = 4;
    public const int AMOUNT_TO_UNLOCK_ASPECT_III = 5;

    public const int TOTAL_POINTS_ON_ASPECT_I = 18;
    public const int TOTAL_POINTS_ON_ASPECT_II = 24;
    public const int TOTAL_POINTS_ON_ASPECT_III = 15;

    /// <summary>
    /// UNLOCK_Invalid means no character is to be locked. LockPlayer sets this only when the astral
    /// boss's character is already unlocked.
    /// </summary>
    static private UnlockType s_lockedCharacter = UnlockType.UNLOCK_Invalid;

    /// <summary>
    /// Pending unlocks for this playthrough. They are only applied when UnlockList runs.
    /// </summary>
    static private List<UnlockType> s_currentPlaythroughUnlocks = new List<UnlockType>();

    /// <summary>
    /// Each category loop skips its Start and End markers. The character unlock checks run before
    /// the lock check, so LockPlayer sees the same astral boss the unlock conditions used.
    /// </summary>
    private static void CheckMissedUnlocks()
    {
        for (int i = (int)UnlockType.UNLOCK_CharacterStart+1; i < (int)UnlockType.UNLOCK_CharacterEnd; ++i)
        {
            UnlockPlayer((UnlockType)i);
        }

        for (int i = (int)UnlockType.UNLOCK_CharacterStart + 1; i < (int)UnlockType.UNLOCK_CharacterEnd; ++i)
        {
            LockPlayer((UnlockType)i);
        }

        // Every total from 0 up to the persisted count is replayed, so each tier boundary already
        // passed queues its aspect again. For example, a total of 10 queues aspects 1, 2 and 3 (at
        // 3, 6 and 9).
        for (int i = 0; i <= PersistentManager.GetTotalAspectDefinitionsUnlocked(); ++i)
        {
            CheckAspectDefinitionCount(i);
        }

        for (int i = (int)UnlockType.UNLOCK_SpiritStart+1; i < (int)UnlockType.UNLOCK_SpiritEnd; ++i)
        {
            UnlockSpirit((UnlockType)i);
        }

        for (int i = (int)UnlockType.UNLOCK_WeaponStart + 1; i < (int)UnlockType.UNLOCK_WeaponEnd; ++i)
        {
            UnlockWeapon((UnlockType)i);
        }

        for (int i = (int)UnlockType.UNLOCK_SpellStart + 1; i < (int)UnlockType.UNLOCK_SpellEnd; ++i)
        {
            UnlockSpell((UnlockType)i);
        }
    }

    public static void Reset()
    {
        s_lockedCharacter = UnlockType.UNLOCK_Invalid;
        // The list is cleared rather than replaced, so any caller holding the reference from
        // Unlocks sees it empty.
        if (s_currentPlaythroughUnlocks != null) s_currentPlaythroughUnlocks.Clear();
        CheckMissedUnlocks();
    }

    static private void AddUnlock(UnlockType a_type)
    {
        // An entry is skipped if it is already pending or already permanently unlocked, so
        // repeated checks never queue it twice.
        if(!(s_currentPlaythroughUnlocks.Contains(a_type) || a_type.IsUnlocked()))
        {
            s_currentPlaythroughUnlocks.Add(a_type); 
        }
    }

    public static void UnlockList()
    {
        // The lock is applied before any pending unlock, and it runs even when no character was
        // recorded.
        s_lockedCharacter.Lock();

        foreach (UnlockType currentType in s_currentPlaythroughUnlocks)
        {
            // Each unlock is wrapped separately, so one that throws is silently dropped and the
            // rest still go through.
            try
            {
                currentType.Unlock();
            }
            catch { }
        }
    }

    public static void LockPlayer(UnlockType a_type)
    {
        // Midas is excluded. A character is recorded only when it matches the astral boss's
        // character and is already unlocked. If several match, the last call wins.
        if (a_type > UnlockType.UNLOCK_CharacterStart && a_type < UnlockType.UNLOCK_CharacterEnd && a_type != UnlockType.UNLOCK_Midas)
        {
            if (StoryManager.GetAstralBoss().ConvertToUnlockType() == a_type
                &&
                a_type.IsUnlocked())
            {
                s_lockedCharacter = a_type;
            }
        }
    }

    public static void UnlockPlayer(UnlockType a_type)
    {
        if (a_type > UnlockType.UNLOCK_CharacterStart && a_type < UnlockType.UNLOCK_CharacterEnd)
        {
            // No character is queued while its own boss is the astral boss. Each base character
            // (Gilgamesh, Chulainn, Ghat, Midas) needs its Player variant already permanently
            // unlocked. The variant itself is queued only while it is still locked, so the base
            // can only be queued in a later check, after UnlockList has committed the variant.
            switch (a_type)
            {
                case UnlockType.UNLOCK_Memnon:
                    {
                        if (StoryManager.GetAstralBoss() != BossType.BOSS_Memnon)
                        {
                            AddUnlock(UnlockType.UNLOCK_Memnon);
                        }
                    }
                    break;
                case UnlockType.UNLOCK_Theseus:
                    {
                        if (StoryManager.GetAstralBoss() != BossType.BOSS_Theseus)
                        {
                            AddUnlock(UnlockType.UNLOCK_Theseus);
                        }
                    }
                    break;
                case UnlockType.UNLOCK_Gilgamesh:
                    {
                        if(StoryManager.GetAstralBoss() != BossType.BOSS_Gilgamesh
                            && StoryManager.GetDefeatedGilgameshPlayer()
                            && UnlockType.UNLOCK_GilgameshPlayer.IsUnlocked())
                        {
                            AddUnlock(UnlockType.UNLOCK_Gilgamesh);
                        }
                    }
                    break;
                case UnlockType.UNLOCK_GilgameshPlayer:
                    {
                        if (StoryManager.GetAstralBoss() != BossType.BOSS_Gilgamesh
                            && StoryManager.GetDefeatedGilgameshPlayer()
                            && !UnlockType.UNLOCK_GilgameshPlayer.IsUnlocked())
                        {
                            AddUnlock(UnlockType.UNLOCK_GilgameshPlayer);
                        }
                    }
                    break;
                case UnlockType.UNLOCK_Chulainn:
                    {
                        if (StoryManager.GetAstralBoss() != BossType.BOSS_Chulainn
                            && StoryManager.GetDefeatedChulainnPlayer()
                            && UnlockType.UNLOCK_ChulainnPlayer.IsUnlocked())
                        {
                            AddUnlock(UnlockType.UNLOCK_Chulainn);
                        }
                    }
                    break;
                case UnlockType.UNLOCK_ChulainnPlayer:
                    {
                        if (StoryManager.GetAstralBoss() != BossType.BOSS_Chulainn
                            && StoryManager.GetDefeatedChulainnPlayer()
                            && !UnlockType.UNLOCK_ChulainnPlayer.IsUnlocked())
                        {
                            AddUnlock(UnlockType.UNLOCK_ChulainnPlayer);
                        }
                    }
                    break;
                case UnlockType.UNLOCK_Ghat:
                    {
                        if (StoryManager.GetAstralBoss() != BossType.BOSS_Ghat
                            && PersistentManager.GetTotalSpellsEquipped() >= SPELL_EQUIP_AMOUNT_TO_UNLOCK_GHAT
                            && UnlockType.UNLOCK_GhatPlayer.IsUnlocked())
                        {
                            AddUnlock(UnlockType.UNLOCK_Ghat);
                        }
                    }
                    break;
                case UnlockType.UNLOCK_GhatPlayer:
                    {
                        // The Player variants of Ghat and Midas are decided by the count checks,
                        // using the persisted totals.
                        CheckSpellEquipCount(PersistentManager.GetTotalSpellsEquipped());
                    }
                    break;
                case UnlockType.UNLOCK_Midas:
                    {
						if(StoryManager.GetAstralBoss() != BossType.BOSS_Midas
                           && PersistentManager.GetTotalInfluenceCount() >= INFLUENCE_AMOUNT_TO_UNLOCK_MIDAS 
                           && UnlockType.UNLOCK_MidasPlayer.IsUnlocked())
                        {
                            AddUnlock(UnlockType.UNLOCK_Midas);
                        }
                    }
                    break;
                case UnlockType.UNLOCK_MidasPlayer:
                    {
                        CheckInfluenceCount(PersistentManager.GetTotalInfluenceCount());
                    }
                    break;
                case UnlockType.UNLOCK_Hanuman:
                    {
                        if (StoryManager.GetAstralBoss() != BossType.BOSS_Hanuman)
                        {
                            AddUnlock(UnlockType.UNLOCK_Hanuman);
                        }
                    }
                    break;
            }
        }
        else
        {
            // Values outside the character range are logged as errors instead of being ignored.
            Debug.LogError("Invalid unlock type sent for unlocking a character: " + a_type);
        }
    }

    /// <summary>
    /// The count must reach 3000, Midas must not be the astral boss, and the MidasPlayer variant
    /// must still be locked. Only then is the variant queued.
    /// </summary>
    public static void CheckInfluenceCount(int a_amount)
    {
        if (a_amount >= INFLUENCE_AMOUNT_TO_UNLOCK_MIDAS
                && StoryManager.GetAstralBoss() != BossType.BOSS_Midas
                && !UnlockType.UNLOCK_MidasPlayer.IsUnlocked()
           )
        {
            AddUnlock(UnlockType.UNLOCK_MidasPlayer);
        }
    }

    /// <summary>
    /// Same pattern as the influence check, with a threshold of 5 spells equipped and the
    /// GhatPlayer variant.
    /// </summary>
    public static void CheckSpellEquipCount(int a_amount)
    {
        if (a_amount >= SPELL_EQUIP_AMOUNT_TO_UNLOCK_GHAT
            && StoryManager.GetAstralBoss() != BossType.BOSS_Ghat
            && !UnlockType.UNLOCK_GhatPlayer.IsUnlocked()
           )
        {
            AddUnlock(UnlockType.UNLOCK_GhatPlayer);
        }
    }

    /// <summary>
    /// Queues an aspect only when the total lands exactly on a tier boundary. 12 gives 12 % 3 == 0
    /// and queues AspectStart+4. 26 gives index 8, so AspectStart+6+2. 48 gives index 6, which is
    /// not a multiple of 5, so nothing is queued. 57 gives index 15, so AspectStart+15 plus the
    /// achievement. Totals of 0 or less, or above 57, do nothing.
    /// </summary>
    public static void CheckAspectDefinitionCount(int a_amount)
    {
        if (a_amount > 0)
        {
            //first six aspects at 3 points each
            if (a_amount <= TOTAL_POINTS_ON_ASPECT_I)
            {
                if (a_amount % AMOUNT_TO_UNLOCK_ASPECT_I == 0)
                {
                    AddUnlock(UnlockType.UNLOCK_AspectStart +(a_amount / AMOUNT_TO_UNLOCK_ASPECT_I));
                }
            }
            //next six aspects at 4 points each
            else if (a_amount <= TOTAL_POINTS_ON_ASPECT_I + TOTAL_POINTS_ON_ASPECT_II)
            {
                int aspectIndex = a_amount - TOTAL_POINTS_ON_ASPECT_I;

                if (aspectIndex > 0 && aspectIndex % AMOUNT_TO_UNLOCK_ASPECT_II == 0)
                {
                   
                    AddUnlock(UnlockType.UNLOCK_AspectStart + 6 + (aspectIndex / AMOUNT_TO_UNLOCK_ASPECT_II));
                }
            }
            else if (a_amount <= 57)
            {
                int aspectIndex = a_amount - TOTAL_POINTS_ON_ASPECT_I - TOTAL_POINTS_ON_ASPECT_II;
                if (aspectIndex > 0 && aspectIndex % AMOUNT_TO_UNLOCK_ASPECT_III == 0)
                {
                    AddUnlock(UnlockType.UNLOCK_AspectStart + 6 + 6 + (aspectIndex / AMOUNT_TO_UNLOCK_ASPECT_III));
                    // This branch only covers totals up to 57, and 57 is a multiple of 5 in tier
                    // III, so the achievement fires only when the total is exactly 57.
                    if (a_amount >= 57)
                    {
                        Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_UNLOCK_BLESSINGS);
                    }
                }
            }
        }
    }

    public static void UnlockSpirit(UnlockType a_type)
    {
        // Unlike UnlockPlayer, out-of-range values are ignored without a log.
        if(a_type > UnlockType.UNLOCK_SpiritStart && a_type < UnlockType.UNLOCK_SpiritEnd)
        {
            switch(a_type)
            {
                // Hero spirits need the matching player defeated. The boss spirits that follow
                // need both the normal and Alt boss defeated; Humbaba needs a single boss.
                case UnlockType.UNLOCK_SpiritMemnon:
                    if(StoryManager.GetDefeatedMemnonPlayer())
                    {
                        AddUnlock(UnlockType.UNLOCK_SpiritMemnon);
                    }
                    break;
                case UnlockType.UNLOCK_SpiritTheseus:
                    if(StoryManager.GetDefeatedTheseusPlayer())
                    {
                        AddUnlock(UnlockType.UNLOCK_SpiritTheseus);
                    }
                    break;
                case UnlockType.UNLOCK_SpiritGilgamesh:
                    if(StoryManager.GetDefeatedGilgameshPlayer())
                    {
                        AddUnlock(UnlockType.UNLOCK_SpiritGilgamesh);
                    }
                    break;
                case UnlockType.UNLOCK_SpiritChulainn:
                    if(StoryManager.GetDefeatedChulainnPlayer())
                    {
                        AddUnlock(UnlockType.UNLOCK_SpiritChulainn);
                    }
                    break;
                case UnlockType.UNLOCK_SpiritGhat:
                    if(StoryManager.GetDefeatedGhatPlayer())
                    {
                        AddUnlock(UnlockType.UNLOCK_SpiritGhat);
                    }
                    break;
                case UnlockType.UNLOCK_SpiritMidas:
                    if(StoryManager.GetDefeatedMidasPlayer())
                    {
                        AddUnlock(UnlockType.UNLOCK_SpiritMidas);
                    }
                    break;
                case UnlockType.UNLOCK_SpiritHanuman:
                    if(StoryManager.GetDefeatedHanumanPlayer())
                    {
                        AddUnlock(UnlockType.UNLOCK_SpiritHanuman);
                    }
                    break;

                case UnlockType.UNLOCK_Grunty:
                    if(
                       (PersistentManager.GetBossDefeated(BossType.BOSS_Grunty)
                        &&
                        PersistentManager.GetBossDefeated(BossType.BOSS_GruntyAlt))
                        )
                    {
                        AddUnlock(UnlockType.UNLOCK_Grunty);
                    }
                    break;
                case UnlockType.UNLOCK_TheMaw:
                    if(
                        (PersistentManager.GetBossDefeated(BossType.BOSS_Maw)
                         &&
                         PersistentManager.GetBossDefeated(BossType.BOSS_MawAlt))
                       ) 
                    {
                        AddUnlock(UnlockType.UNLOCK_TheMaw);
                    }
                    break;
                case UnlockType.UNLOCK_TheBurrower:
                    if(
                        (PersistentManager.GetBossDefeated(BossType.BOSS_Burrower)
                         &&
                         PersistentManager.GetBossDefeated(BossType.BOSS_BurrowerAlt))
                       ) 
                    {
                        AddUnlock(UnlockType.UNLOCK_TheBurrower);
                    }
                    break;
                case UnlockType.UNLOCK_TheSisters:
                    if(
                        (PersistentManager.GetBossDefeated(BossType.BOSS_Sisters)
                         &&
                         PersistentManager.GetBossDefeated(BossType.BOSS_SistersAlt))
                       ) 
                    {
                        AddUnlock(UnlockType.UNLOCK_TheSisters);
                    }
                    break;
                case UnlockType.UNLOCK_TheAutomaton:
                    if(
                        (PersistentManager.GetBossDefeated(BossType.BOSS_Automaton)
                         &&
                         PersistentManager.GetBossDefeated(BossType.BOSS_AutomatonAlt))
                       ) 
                    {
                        AddUnlock(UnlockType.UNLOCK_TheAutomaton);
                    }
                    break;
                case UnlockType.UNLOCK_TheAlchemist:
                    if(
                        (PersistentManager.GetBossDefeated(BossType.BOSS_Alchemist)
                         &&
                         PersistentManager.GetBossDefeated(BossType.BOSS_AlchemistAlt))
                       ) 
                    {
                        AddUnlock(UnlockType.UNLOCK_TheAlchemist);
                    }
                    break;
                case UnlockType.UNLOCK_TheHermit:
                    if(
                        (PersistentManager.GetBossDefeated(BossType.BOSS_Hermit)
                         &&
                         PersistentManager.GetBossDefeated(BossType.BOSS_HermitAlt))
                       ) 
                    {
                        AddUnlock(UnlockType.UNLOCK_TheHermit);
                    }
                    break;
                case UnlockType.UNLOCK_Humbaba:
                    if(PersistentManager.GetBossDefeated(BossType.BOSS_Humbaba))
                    {
                        AddUnlock(UnlockType.UNLOCK_Humbaba);
                    }
                    break;
            }
        }
    }

    public static void UnlockWeapon(UnlockType a_type)
    {
        if (a_type > UnlockType.UNLOCK_WeaponStart && a_type < UnlockType.UNLOCK_WeaponEnd)
        {
            // Weapons from bosses need either the normal or the Alt boss defeated, not both as
            // spirits do. The axe needs a game beaten with Gilgamesh.
            switch (a_type)
            {
                case UnlockType.UNLOCK_HandOfHumbaba:
                    {
                        if (PersistentManager.GetBossDefeated(BossType.BOSS_Humbaba))
                        {
                            AddUnlock(UnlockType.UNLOCK_HandOfHumbaba);
                        }
                    }
                    break;
                case UnlockType.UNLOCK_CrystalMace:
                    {
                        if (PersistentManager.GetBossDefeated(BossType.BOSS_Burrower)
                            || PersistentManager.GetBossDefeated(BossType.BOSS_BurrowerAlt))
                        {
                            AddUnlock(UnlockType.UNLOCK_CrystalMace);
                        }
                    }
                    break;
                case UnlockType.UNLOCK_AxeOfMightyHeroes:
                    {
                        if (PersistentManager.GetDefeatedGameWith(PlayerType.PLAYER_Gilgamesh))
                        {
                            AddUnlock(UnlockType.UNLOCK_AxeOfMightyHeroes);
                        }
                    }
                    break;
                case UnlockType.UNLOCK_TheTwig:
                    {
                        if (PersistentManager.GetBossDefeated(BossType.BOSS_Grunty)
                            || PersistentManager.GetBossDefeated(BossType.BOSS_GruntyAlt))
                        {
                            AddUnlock(UnlockType.UNLOCK_TheTwig);
                        }
                    }
                    break;
                case UnlockType.UNLOCK_TheMasher:
                    {
                        if (PersistentManager.GetBossDefeated(BossType.BOSS_Sisters)
                            || PersistentManager.GetBossDefeated(BossType.BOSS_SistersAlt))
                        {
                            AddUnlock(UnlockType.UNLOCK_TheMasher);
                        }
                    }
                    break;
                case UnlockType.UNLOCK_TheLinkblade:
                    {
                        if (PersistentManager.GetBossDefeated(BossType.BOSS_Hermit)
                            || PersistentManager.GetBossDefeated(BossType.BOSS_HermitAlt))
                        {
                            AddUnlock(UnlockType.UNLOCK_TheLinkblade);
                        }
                    }
                    break;
            }
        }
    }

    public static void UnlockSpell(UnlockType a_type)
    {
        if (a_type > UnlockType.UNLOCK_SpellStart && a_type < UnlockType.UNLOCK_SpellEnd)
        {
            // The boss-linked spells use the same either-version rule as weapons. Totgun and Turst
            // share one condition: a game beaten with Ghat.
            switch (a_type)
            {
                case UnlockType.UNLOCK_Bomb:
                    {
                        if (PersistentManager.GetBossDefeated(BossType.BOSS_Automaton)
                            || PersistentManager.GetBossDefeated(BossType.BOSS_AutomatonAlt))
                        {
                            AddUnlock(UnlockType.UNLOCK_Bomb);
                        }
                    }
                    break;
                case UnlockType.UNLOCK_FirePillar:
                    {
                        if (PersistentManager.GetBossDefeated(BossType.BOSS_Alchemist)
                            || PersistentManager.GetBossDefeated(BossType.BOSS_AlchemistAlt))
                        {
                            AddUnlock(UnlockType.UNLOCK_FirePillar);
                        }
                    }
                    break;
                case UnlockType.UNLOCK_LivingSpit:
                    {
                        if (PersistentManager.GetBossDefeated(BossType.BOSS_Maw)
                            || PersistentManager.GetBossDefeated(BossType.BOSS_MawAlt))
                        {
                            AddUnlock(UnlockType.UNLOCK_LivingSpit);
                        }
                    }
                    break;
                case UnlockType.UNLOCK_Totgun:
                    {
                        if (PersistentManager.GetDefeatedGameWith(PlayerType.PLAYER_Ghat))
                        {
                            AddUnlock(UnlockType.UNLOCK_Totgun);
                        }
                    }
                    break;
                case UnlockType.UNLOCK_Turst:
                    {
                        if (PersistentManager.GetDefeatedGameWith(PlayerType.PLAYER_Ghat))
                        {
                            AddUnlock(UnlockType.UNLOCK_Turst);
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// The reverse of CheckAspectDefinitionCount: it gives the total at which an aspect is queued.
    /// AspectStart+1 needs 3 and +6 needs 18. +7 needs 18+1*4 = 22 and +12 needs 42. +13 needs 42+5
    /// = 47 and +15 needs 57. Values outside the aspect range return 0.
    /// </summary>
    public static int DefinitionCountToUnlock(UnlockType a_type)
    {
        if (a_type > UnlockType.UNLOCK_AspectStart && a_type < UnlockType.UNLOCK_AspectEnd)
        {
            if (a_type <= (UnlockType.UNLOCK_AspectStart + 6))
            {
                return (int)(a_type - UnlockType.UNLOCK_AspectStart) * AMOUNT_TO_UNLOCK_ASPECT_I;
            }
            else if (a_type <= (UnlockType.UNLOCK_AspectStart + 6 + 6))
            {
                return TOTAL_POINTS_ON_ASPECT_I + (int)(a_type - (UnlockType.UNLOCK_AspectStart + 6)) * AMOUNT_TO_UNLOCK_ASPECT_II;
            }
            else
            {
                return TOTAL_POINTS_ON_ASPECT_I + TOTAL_POINTS_ON_ASPECT_II + (int)(a_type - (UnlockType.UNLOCK_AspectStart + 12)) * AMOUNT_TO_UNLOCK_ASPECT_III;
            }
        }
        return 0;
    }

    /// <summary>
    /// The setter stores any value without a range check, and that value is what UnlockList locks.
    /// </summary>
    public static UnlockType LockedCharacter
    {
        get { return s_lockedCharacter; }
        set
        {
            s_lockedCharacter = value;
        }
    }

    public static List<UnlockType> Unlocks
    {
        get
        {
            // The list is sorted in place by enum value and the live list is returned, so changes
            // made by callers alter the pending unlocks.
            s_currentPlaythroughUnlocks.Sort();
            return s_currentPlaythroughUnlocks;
        }
    }
}
