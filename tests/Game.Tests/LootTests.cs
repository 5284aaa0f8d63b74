using System;
using UnityEngine;
using Xunit;

public class LootTests
{
    // Ten influence taken by Theseus go to his purse and to the saved total
    [Fact]
    public void TheseusTakesTenInfluence()
    {
        Play.StartLootRun(1);
        Play.Drop(a_p => LootManager.GetInfluence(a_p, 10));
        Assert.Equal(10, Player.CurrentInfluence);
        // On a fresh save, the saved total equals the purse after one pickup.
        Assert.Equal(10, PlayerPrefs.GetInt("TIEK"));
    }

    // Midas takes twice the amount, and the purse stops at 999
    [Fact]
    public void MidasDoublesInfluenceUpTo999()
    {
        Play.StartLootRun(5);
        Assert.NotNull(Play.Hero() as Midas);
        Play.Drop(a_p => LootManager.GetInfluence(a_p, 10));
        // 10 doubled gives 20.
        Assert.Equal(20, Player.CurrentInfluence);
        Assert.Equal(20, PlayerPrefs.GetInt("TIEK"));
        Player.CurrentInfluence = 990;
        Play.Drop(a_p => LootManager.GetInfluence(a_p, 10));
        // 990 + 20 = 1010, capped at 999.
        Assert.Equal(999, Player.CurrentInfluence);
    }

    // A key adds one up to 99; hearts heal up to the hearts there are, armour covers no more of them
    [Fact]
    public void KeysAndHeartsStopAtTheirCaps()
    {
        Play.StartLootRun(1);
        Player hero = Play.Hero();
        Play.Drop(a_p => LootManager.GetKey(a_p));
        Assert.Equal(1, Player.CurrentKeys);
        Player.CurrentKeys = 99;
        Pickup key = Play.Drop(a_p => LootManager.GetKey(a_p));
        Assert.Equal(99, Player.CurrentKeys);
        // At 99 the key is not taken, and its pickup still exists.
        Assert.NotNull(key);

        // A full heart then refills all missing health.
        hero.AdjustHealth(-75);
        Play.Drop(a_p => LootManager.GetFullHeart(a_p));
        Assert.Equal(hero.GetTotalMaxHealth(), hero.CurrentHealth);
        Play.Drop(a_p => LootManager.GetHalfArmoredHeart(a_p));
        Assert.Equal(50, hero.CurrentArmorHealth);
        Play.Drop(a_p => LootManager.GetFullArmoredHeart(a_p));
        // A full armoured heart covers at most the total max health.
        Assert.Equal(hero.GetTotalMaxHealth(), hero.CurrentArmorHealth);
    }

    // Milk raises every stat through the hero's totals; hearts stop at two rows of seven
    [Fact]
    public void StatOrbsRaiseTheTotals()
    {
        Play.StartLootRun(1);
        Player hero = Play.Hero();
        int melee = hero.GetTotalMeleePower();
        int mana = hero.GetTotalMaxMana();
        int hearts = hero.GetTotalMaxHealth();
        Play.Drop(a_p => LootManager.GetMilk(a_p));
        // Milk puts the melee power stat at 3. Power grows by 15%, rounded: 100 becomes 115.
        Assert.Equal(3, hero.GetTotalMeleePowerStat());
        Assert.Equal(melee + Mathf.RoundToInt(melee * 0.15f), hero.GetTotalMeleePower());
        Assert.Equal(mana + 30, hero.GetTotalMaxMana());
        Assert.Equal(hearts + 100, hero.GetTotalMaxHealth());
        Assert.Equal(hero.GetTotalMaxHealth(), hero.CurrentHealth);
        hero.ConsumeStatBoost(StatBoost.BoostType.BOOST_MaxHealth, 20);
        // Twenty more boosts stop at 1400, which is 14 hearts of 100 each; current health follows.
        Assert.Equal(1400, hero.GetTotalMaxHealth());
        Assert.Equal(1400, hero.CurrentHealth);
    }

    // A locked treasure chest stays shut without a key; with one it takes it and drops one
    // pickup of the treasure table, and the unique scaler grows when no unique came
    [Fact]
    public void LockedTreasureChestOpensWithAKey()
    {
        Play.StartLootRun(1);
        // true places the chest locked.
        Chest chest = Play.PlaceChest(typeof(TreasureRoomChest), true);
        int pickups = Play.CountPickups();
        Play.Tap(KeyCode.Y);
        Play.Frames(60);
        Assert.False(chest.IsOpening());
        Assert.Equal(pickups, Play.CountPickups());

        Player.CurrentKeys = 1;
        Play.Tap(KeyCode.Y);
        Assert.True(chest.IsOpening());
        // The key is used at the tap, before the chest finishes opening.
        Assert.Equal(0, Player.CurrentKeys);
        // Steps back from the chest while it opens
        Play.Hold(KeyCode.LeftArrow, 40);
        Assert.True(Play.Until(() => Play.CountPickups() > pickups, 120));
        Play.Frames(5);
        // Five more frames make sure exactly one pickup came, not more.
        Assert.Equal(pickups + 1, Play.CountPickups());
        // With no unique, the scaler grows from 0 to 0.0025, compared to 5 decimal places.
        Assert.Equal(0.0025f, PersistentManager.GetUniqueScaler(), 5);
    }

    // A unique drop resets the unique scaler
    [Fact]
    public void UniqueTreasureResetsTheScaler()
    {
        Play.StartLootRun(1);
        PersistentManager.SetUniqueScaler(1.0f);
        // 20 units to the hero's right, so the hero does not take it.
        Vector3 spot = Play.Hero().transform.position + Vector3.right * 20.0f;
        Pickup loot = LootManager.GetTreasureRoomLoot(1, spot);
        Play.Frames(5);
        Assert.Equal(0.0f, PersistentManager.GetUniqueScaler());
        Pickup_Weapon weapon = loot as Pickup_Weapon;
        Pickup_Spell spell = loot as Pickup_Spell;
        // A weapon counts as unique when its type comes after TYPE_UniqueStart; any spell counts.
        Assert.True(weapon != null ? weapon.Weapon.Type > Weapon.WeaponType.TYPE_UniqueStart : spell != null);
    }

    // Melee on a weapon opens the weapon HUD; accepting equips it and the old one lies as a pickup
    [Fact]
    public void AcceptingAWeaponSwapsIt()
    {
        Play.StartLootRun(1);
        Player hero = Play.Hero();
        Weapon old = hero.EquippedMeleeWeapon;
        Pickup_Weapon pickup = (Pickup_Weapon)Play.Drop(a_p => LootManager.GetTierIIWeapon(a_p));
        Play.Tap(KeyCode.Y);
        Assert.True(Play.Until(() => Host.ScreenText().Contains("装备新武器？")));
        // LeftShift accepts the default choice.
        Play.Press(KeyCode.LeftShift);
        Play.Frames(5);
        Assert.Same(pickup.Weapon, hero.EquippedMeleeWeapon);
        Assert.Null(old.transform.root.GetComponent<Player>());
        // The old weapon's pickup collider is active again, so it can be picked back up.
        Assert.True(old.transform.parent.FindChild("PickupCollider").gameObject.activeInHierarchy);
        // The journal page name comes from the weapon type: TYPE_X becomes PAGE_X.
        JournalPage page = (JournalPage)Enum.Parse(typeof(JournalPage), "PAGE_" + pickup.Weapon.Type.ToString().Substring("TYPE_".Length));
        Assert.True(PersistentManager.GetJournalWeaponDiscovered(page));
    }

    // Declining keeps the weapon in hand
    [Fact]
    public void DecliningAWeaponKeepsTheOld()
    {
        Play.StartLootRun(1);
        Player hero = Play.Hero();
        Weapon old = hero.EquippedMeleeWeapon;
        Play.Drop(a_p => LootManager.GetTierIIWeapon(a_p));
        Play.Tap(KeyCode.Y);
        Assert.True(Play.Until(() => Host.ScreenText().Contains("装备新武器？")));
        // RightArrow moves the choice to decline before the confirm.
        Play.Press(KeyCode.RightArrow);
        Play.Press(KeyCode.LeftShift);
        Play.Frames(5);
        Assert.Same(old, hero.EquippedMeleeWeapon);
        // The declined weapon is not recorded in the journal.
        Assert.Equal(0, PlayerPrefs.GetInt("JWDK"));
    }

    // The same for a spell, which also marks it equipped (SPEK)
    [Fact]
    public void AcceptingASpellSwapsIt()
    {
        Play.StartLootRun(1);
        Player hero = Play.Hero();
        Pickup_Spell pickup = (Pickup_Spell)Play.Drop(a_p => LootManager.GetTierISpell(a_p));
        Spell spell = pickup.transform.root.GetComponent<Spell>();
        Play.Tap(KeyCode.Y);
        Assert.True(Play.Until(() => Host.ScreenText().Contains("装备新法术？")));
        Play.Press(KeyCode.LeftShift);
        Play.Frames(5);
        Assert.Same(spell, hero.EquippedSpell);
        // SPEK holds one bit per spell type; only this spell's bit is set.
        Assert.Equal(1 << (int)spell.Type, PlayerPrefs.GetInt("SPEK"));
    }

    // Agni goes to body slot 0 (APDK bit); a taken slot asks before Balor replaces it
    [Fact]
    public void BlessingFillsABodySlot()
    {
        Play.StartLootRun(1);
        Player hero = Play.Hero();
        Play.Drop(a_p => LootManager.GetAgni(a_p));
        Play.Tap(KeyCode.Y);
        Assert.True(Play.Until(() => Host.ScreenText().Contains("选择你的祝福")));
        Play.Press(KeyCode.LeftShift);
        Play.Press(KeyCode.LeftShift);
        Assert.True(Play.Until(() => hero.PlayerAspects[0] != null));
        Assert.Equal(Aspect.AspectType.ASPECT_Agni, hero.PlayerAspects[0].Type);
        // Agni's bit is 1 << 1.
        Assert.Equal(1 << 1, PlayerPrefs.GetInt("APDK"));

        Play.Frames(30);
        Play.Drop(a_p => LootManager.GetBalor(a_p));
        Play.Tap(KeyCode.Y);
        Play.Press(KeyCode.LeftShift);
        // A taken slot shows a warning of destruction, which needs further confirms before Balor
        // replaces Agni.
        Assert.True(Play.Until(() => Host.ScreenText().Contains("这一行动会摧毁")));
        Play.Press(KeyCode.LeftShift);
        Play.Press(KeyCode.LeftShift);
        Assert.True(Play.Until(() => hero.PlayerAspects[0].Type == Aspect.AspectType.ASPECT_Balor));
    }

    // A breath is carried (a second one drops the first), used with Use Item and counted
    [Fact]
    public void BreathIsCarriedAndUsed()
    {
        Play.StartLootRun(1);
        Player hero = Play.Hero();
        Pickup agni = Play.Drop(a_p => LootManager.GetBreathOfAgni(a_p));
        Play.Tap(KeyCode.Y);
        Assert.Equal(Breath.BreathType.BREATH_Agni, hero.EquippedBreath.Type);
        Assert.True(PersistentManager.GetJournalBreathDiscovered(Breath.BreathType.BREATH_Agni));
        Play.Frames(10);
        Play.Drop(a_p => LootManager.GetBreathOfRaijin(a_p));
        Play.Tap(KeyCode.Y);
        Assert.Equal(Breath.BreathType.BREATH_Raijin, hero.EquippedBreath.Type);
        Assert.True(agni.gameObject.activeInHierarchy);
        // The first breath goes back into the world: active and without a parent.
        Assert.Null(agni.transform.parent);

        Play.Hold(KeyCode.RightArrow, 40);
        // T is Use Item.
        Play.Tap(KeyCode.T);
        Assert.True(Play.Until(() => hero.EquippedBreath == null, 120));
        // The count is kept as a string per slot; slot 0 reads "1".
        Assert.Equal("1", GameStats.GetBreathsUsed(0));
    }

    // The spirit is the one unlocked perk not used this run; the Haggler lowers prices
    [Fact]
    public void SpiritGivesAnUnusedPerk()
    {
        Play.StartLootRun(1);
        Player hero = Play.Hero();
        foreach (WeaponAttachment.AttachmentType type in Enum.GetValues(typeof(WeaponAttachment.AttachmentType)))
        {
            if (type != WeaponAttachment.AttachmentType.ATTACHMENT_TheHaggler && PersistentManager.GetSpiritUnlocked(type))
            {
                // Every unlocked perk except the Haggler is marked used, so the Haggler is the
                // only one left to give.
                PersistentManager.SpiritUsedAttachments.Add(type);
            }
        }
        Pickup forSale = LootManager.GetKey(hero.transform.position + Vector3.right * 20.0f, true);
        // A key for sale at 100, to show the Haggler's price cut.
        forSale.Price = 100;
        Play.Drop(a_p => LootManager.GetSpirit(a_p));
        Play.Tap(KeyCode.Y);
        Assert.Single(hero.ConsumedSpirits);
        Assert.Equal(WeaponAttachment.AttachmentType.ATTACHMENT_TheHaggler, hero.ConsumedSpirits[0].Attachment.Type);
        Assert.True(forSale.GetTotalPrice(hero) < 100);
        Assert.True(PersistentManager.GetJournalSpiritDiscovered(WeaponAttachment.AttachmentType.ATTACHMENT_TheHaggler));
    }
}
