/*
 * Fills three on-screen text labels with short feature tips for the slot game currently selected,
 * each time this component becomes enabled. OnEnable follows the inherited m_ControlMgr chain to
 * the slots database, takes the current mission's name, matches it against a fixed set of string
 * keys and writes three literal lines into Lable1, Lable2 and Lable3. A matched key overwrites all
 * three labels, an unmatched key blanks them, and a null m_NowMission returns before any label is
 * touched. No state is kept between calls; the only inputs are the mission data read at enable
 * time and the three label references.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// m_ControlMgr comes from ViewBase and is dereferenced here with no null check, along with m_DBMgr
/// and m_slotsDB, so that whole chain has to be non-null by the time Unity enables this object, or
/// OnEnable throws before the mission guard can run.
/// </summary>
public class UILoadingTips : ViewBase
{
	/// <summary>
	/// These are public fields and nothing in this class assigns them, so they are expected to be
	/// wired up on the component in the Unity editor. Every matched case and the default branch
	/// write to all three. If one is left unassigned, the first enable that gets past the mission
	/// guard raises a NullReferenceException at that label's assignment.
	/// </summary>
	public UILabel Lable1;
	public UILabel Lable2;
	public UILabel Lable3;

	/// <summary>
	/// Unity calls OnEnable each time the component becomes enabled on an active GameObject, not
	/// just once at startup. Because of that, the tips are recomputed whenever the view is shown
	/// again. If the current mission changes between showings, the next enable picks up the new
	/// name without any extra call.
	/// </summary>
	private void OnEnable()
    {
        // The guard tests m_NowMission, but the name below is read through V_NowMission. When the
        // guard returns early, the labels keep the text from the previous enable, or their
        // editor-set values on the very first one. They are not cleared on this path.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.m_NowMission == null)
            return;

        // The mission's name is the only key used to pick tips. Matching against the case labels
        // is an exact, case-sensitive ordinal comparison. For example, "wolfwild", or "WolfWild"
        // with a trailing space, matches no case and lands in the default branch. A null name also
        // matches no constant case and goes to default.
        string name = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;

        // Each case below assigns all three labels before its break, so a successful match never
        // leaves text from another game on screen. The slot a given fact lands in is not fixed by
        // category. The free-game count is in Lable3 for WolfWild but in Lable2 for
        // PoseidonTreasure, so any change that assumes "Lable3 is the count" has to be checked
        // case by case.
        switch (name)
        {
            // Example: with name equal to "WolfWild", only this branch runs. Lable1 gets the WILD
            // changer line, Lable2 the sticky WILD line and Lable3 the 12 free spins line. C# does
            // not allow a non-empty case to fall through into the next one, so each break is
            // required for the code to compile, not just for style.
            case "WolfWild":
                Lable1.text = "Wolf Run WILD Changers";
                Lable2.text = "Freespin Sticky WILD Background";
                Lable3.text = "3 Scatters Win 12 Free Spins";
                break;

            // Like WolfWild, this entry states an exact number of free spins tied to three
            // scatters. That phrasing differs from the "Win Up to N" wording used by most entries
            // further down.
            case "RagingBuffalo":
                Lable1.text = "Buffalo Symbol Change Feature";
                Lable2.text = "Win Multipliers in Free Spins";
                Lable3.text = "3 Scatters Win 10 Free Spins";
                break;
            // RhinoThunder has no free-game count line at all. All three labels describe the reel
            // feature, which is one reason no label slot can be assumed to always hold a count.
            case "RhinoThunder":
                Lable1.text = "Thunder Reel Awards Jackpots";
                Lable2.text = "Thunder Reel Awards Multipliers and WILDS";
                Lable3.text = "Guaranteed Thunder Reel Hit in Free Spins";
                break;
            case "DiamondForever":
                Lable1.text = "Diamond Rain WILD Changers";
                Lable2.text = "Pick a Diamond Bonus";
                Lable3.text = "3 Scatters Win 8 Free Spins";
                break;
            case "EmeraldFairy":
                Lable1.text = "Win Streak Respin Feature";
                Lable2.text = "Two WILD Reels in Free Spins";
                Lable3.text = "3 Scatters Win 8 Free Spins";
                break;
            case "FredsMisFortune":
                Lable1.text = "Random WILD Changers";
                Lable2.text = "Zombie Walk Jackpot Feature";
                Lable3.text = "3 Scatters Win 8 Free Spins";
                break;
            // From here on, many entries phrase the count as "Win Up to N", a maximum. The earlier
            // "3 Scatters Win N" entries give a fixed number tied to a trigger instead.
            case "NileRiches":
                Lable1.text = "WILD Multipliers";
                Lable2.text = "Locking WILD in Free Spins";
                Lable3.text = "Win Up to 12 Free Games";
                break;

            // LovelySkullsII and WinterMagicII are separate keys from LovelySkulls and WinterMagic
            // further down, and their texts differ. Each name maps only to its own case, so
            // editing one of the pair leaves the other unchanged.
            case "LovelySkullsII":
                Lable1.text = "Full Stack Triggers Wild Reel";
                Lable2.text = "WILD Multipliers in Free Games";
                Lable3.text = "Win Up to 12 Free Spins";
                break;
            case "WinterMagicII":
                Lable1.text = "Full stack Triggers Wild Reel";
                Lable2.text = "Jackpot Bonus Feature";
                Lable3.text = "Win Up to 12 Free Games";
                break;
            case "CuddlyJackpot":
                Lable1.text = "WILD Stack Feature";
                Lable2.text = "Jackpot Bonus Feature";
                Lable3.text = "Win Up to 15 Free Games";
                break;
            case "AmazonTreasureII":
                Lable1.text = "Frog Wild Changer";
                Lable2.text = "Win Multipliers in Free Games";
                Lable3.text = "Win Up to 20 Free Games";
                break;
            case "FortuneII":
                Lable1.text = "Replicating WILD Reel";
                Lable2.text = "Random WILD Changer";
                Lable3.text = "Win Up to 12 Free Games";
                break;
            case "FrozenWildII":
                Lable1.text = "Random WILD Blocks";
                Lable2.text = "Progressive WILD Reels in Free Games";
                Lable3.text = "Win Up to 20 Free Games";
                break;
            case "MinersGold":
                Lable1.text = "Explosive WILD Changer";
                Lable2.text = "Progressive Bonus Wheel Feature";
                Lable3.text = "Win Up to 16 Free Games";
                break;
            case "GloriousRome":
                Lable1.text = "WILD Win Multipliers";
                Lable2.text = "Progressive Jackpot Bonus Feature";
                Lable3.text = "Win Up to 8 Free Games";
                break;
            case "MysticEgypt":
                Lable1.text = "WILD Win Multiplier Feature";
                Lable2.text = "Progressive Jackpot Bonus Feature";
                Lable3.text = "Win Up to 8 Free Games";
                break;
            // WonderlandMagic and UnicornMagic carry identical text in separate cases. C# rejects
            // two case labels with the same constant, so each key can appear only once. Repeated
            // text is simply written out per case, and editing one case changes only that game's
            // tips.
            case "WonderlandMagic":
                Lable1.text = "Bonus Wheel Awards Four Features";
                Lable2.text = "Win Multipliers";
                Lable3.text = "Sticky Wilds";
                break;
            case "UnicornMagic":
                Lable1.text = "Bonus Wheel Awards Four Features";
                Lable2.text = "Win Multipliers";
                Lable3.text = "Sticky Wilds";
                break;
            // In this entry and FabulousPeter, the free-spin count sits in Lable2 and a second
            // WILD line sits in Lable3. That is the reverse of the layout used by the first group
            // of games.
            case "PoseidonTreasure":
                Lable1.text = "Expanding WILD Respin Feature";
                Lable2.text = "Win Up to 8 Free Spins";
                Lable3.text = "Exanding WILD in Free Spins";
                break;
            case "FabulousPeter":
                Lable1.text = "Expanding WILD Respin Feature";
                Lable2.text = "Win Up to 8 Free Spins";
                Lable3.text = "Exanding WILD in Free Spins";
                break;
            // FuWah, NileGodNess and DragonGold show the same three lines. The separate copies are
            // independent, so a correction made in one of them has to be repeated in the others if
            // they should stay the same.
            case "FuWah":
                Lable1.text = "WILD Win Multiplier Feature";
                Lable2.text = "Win Up to 20 Free Spins";
                Lable3.text = "4 Free Spin Options";
                break;
            case "NileGodNess":
                Lable1.text = "WILD Win Multiplier Feature";
                Lable2.text = "Win Up to 20 Free Spins";
                Lable3.text = "4 Free Spin Options";
                break;
            case "DragonGold":
                Lable1.text = "WILD Win Multiplier Feature";
                Lable2.text = "Win Up to 20 Free Spins";
                Lable3.text = "4 Free Spin Options";
                break;
            // ThreeDragons and VampireMoney share text. The Lable3 wording "WILD Substitutes for
            // all except Scatter" recurs across many unrelated games, so searching for it finds
            // several separate case blocks.
            case "ThreeDragons":
                Lable1.text = "Five-O-Kind Jackpot Feature";
                Lable2.text = "Win Up to 8 Free Spins";
                Lable3.text = "WILD Substitutes for all except Scatter";
                break;
            case "VampireMoney":
                Lable1.text = "Five-O-Kind Jackpot Feature";
                Lable2.text = "Win Up to 8 Free Spins";
                Lable3.text = "WILD Substitutes for all except Scatter";
                break;
            // WildRose, FrozenJackpot and GoldenKitty each write the same three lines. All three
            // keys must be spelled exactly as the mission name provides them, or the game silently
            // falls to the blank default.
            case "WildRose":
                Lable1.text = "Reel Jackpot Feature";
                Lable2.text = "Win Up to 13 Free Games";
                Lable3.text = "3 Free Game Options";
                break;
            case "FrozenJackpot":
                Lable1.text = "Reel Jackpot Feature";
                Lable2.text = "Win Up to 13 Free Games";
                Lable3.text = "3 Free Game Options";
                break;
            case "GoldenKitty":
                Lable1.text = "Reel Jackpot Feature";
                Lable2.text = "Win Up to 13 Free Games";
                Lable3.text = "3 Free Game Options";
                break;
            // YearOfDragon, VampireII and SoaringEagle place the number of free-game options in
            // Lable2 and the count in Lable3.
            case "YearOfDragon":
                Lable1.text = "WILD Win Multipliers";
                Lable2.text = "5 Free Game Options";
                Lable3.text = "Win Up to 25 Free Games";
                break;
            case "VampireII":
                Lable1.text = "WILD Win Multipliers";
                Lable2.text = "5 Free Game Options";
                Lable3.text = "Win Up to 25 Free Games";
                break;
            case "SoaringEagle":
                Lable1.text = "WILD Win Multipliers";
                Lable2.text = "5 Free Game Options";
                Lable3.text = "Win Up to 25 Free Games";
                break;
            case "MedusaII":
                Lable1.text = "WILD Reel Respin Feature";
                Lable2.text = "Match 3 Bonus Game";
                Lable3.text = "Win Up to 15 Free Games";
                break;
            case "LuckyDevil":
                Lable1.text = "WILD Reel Respin Feature";
                Lable2.text = "Match 3 Bonus Game";
                Lable3.text = "Win Up to 15 Free Games";
                break;
            // LadyHood's Lable1 and Lable2 match GoldenPhoenix further down, but its Lable3
            // wording differs. The cases are not copies of each other, even where they look alike.
            case "LadyHood":
                Lable1.text = "Random WILD Multiplier Feature";
                Lable2.text = "Golden Eggs Bonus Game";
                Lable3.text = "Up to 10 Free Games";
                break;
            // FestiveLanterns uses a Lable3 string that differs only in punctuation from the one
            // used by SantasGift, LuckyValentine and ThunderMoon. Exact text comparisons across
            // games would treat them as different strings.
            case "FestiveLanterns":
                Lable1.text = "Lock and Spin Feature";
                Lable2.text = "Win Up to 10 Free Games";
                Lable3.text = "Minor Major and Grand Jackpots";
                break;
            // IcePrincess, LotusDream, SkullMagic and MedusaMoney form one group of four identical
            // entries. FirePrincess further down reuses only their Lable2 line.
            case "IcePrincess":
                Lable1.text = "Random Symbol Bonus";
                Lable2.text = "Giant Symbol for Bigger Win";
                Lable3.text = "Win Up to 8 Free Games";
                break;
            case "LotusDream":
                Lable1.text = "Random Symbol Bonus";
                Lable2.text = "Giant Symbol for Bigger Win";
                Lable3.text = "Win Up to 8 Free Games";
                break;
            case "SkullMagic":
                Lable1.text = "Random Symbol Bonus";
                Lable2.text = "Giant Symbol for Bigger Win";
                Lable3.text = "Win Up to 8 Free Games";
                break;
            case "MedusaMoney":
                Lable1.text = "Random Symbol Bonus";
                Lable2.text = "Giant Symbol for Bigger Win";
                Lable3.text = "Win Up to 8 Free Games";
                break;
            // FairyCrystal, MermaidShell and LovelyBandit share text. The next two games keep the
            // same Lable1 but change the other two lines, so similarity in the first label says
            // nothing about the rest.
            case "FairyCrystal":
                Lable1.text = "Random WILD Feature";
                Lable2.text = "Win Up to 20 Free Games";
                Lable3.text = "Progressive WILD Changers Feature";
                break;
            case "MermaidShell":
                Lable1.text = "Random WILD Feature";
                Lable2.text = "Win Up to 20 Free Games";
                Lable3.text = "Progressive WILD Changers Feature";
                break;
            case "LovelyBandit":
                Lable1.text = "Random WILD Feature";
                Lable2.text = "Win Up to 20 Free Games";
                Lable3.text = "Progressive WILD Changers Feature";
                break;
            case "ZeusThunder":
                Lable1.text = "Random WILD Feature";
                Lable2.text = "Free Game Win Multiplier";
                Lable3.text = "Win Up to 64 Free Games";
                break;
            case "FortuneEmperor":
                Lable1.text = "Random WILD Feature";
                Lable2.text = "Free Game Win Multiplier";
                Lable3.text = "Win Up to 64 Free Games";
                break;
            // Six keys from Frankenstein through PyramidTreasure write the same three lines.
            // ChiliMagic and ChiliMagic2 are distinct keys, so each needs its own case to be
            // matched.
            case "Frankenstein":
                Lable1.text = "WILD Pays Bonus Feature";
                Lable2.text = "Sticky WILDs in Free Games";
                Lable3.text = "Win Up to 10 Free Games";
                break;
            case "AussieGold":
                Lable1.text = "WILD Pays Bonus Feature";
                Lable2.text = "Sticky WILDs in Free Games";
                Lable3.text = "Win Up to 10 Free Games";
                break;
            case "ChiliMagic":
                Lable1.text = "WILD Pays Bonus Feature";
                Lable2.text = "Sticky WILDs in Free Games";
                Lable3.text = "Win Up to 10 Free Games";
                break;
            case "ChiliMagic2":
                Lable1.text = "WILD Pays Bonus Feature";
                Lable2.text = "Sticky WILDs in Free Games";
                Lable3.text = "Win Up to 10 Free Games";
                break;
            case "ReelKungFu":
                Lable1.text = "WILD Pays Bonus Feature";
                Lable2.text = "Sticky WILDs in Free Games";
                Lable3.text = "Win Up to 10 Free Games";
                break;
            case "PyramidTreasure":
                Lable1.text = "WILD Pays Bonus Feature";
                Lable2.text = "Sticky WILDs in Free Games";
                Lable3.text = "Win Up to 10 Free Games";
                break;
            // FaFaFa and MonsterBride share this text. Here Lable3 describes a retrigger rule
            // rather than a WILD or jackpot feature.
            case "FaFaFa":
                Lable1.text = "First Reel WILD Replication Feature";
                Lable2.text = "Win Up to 10 Free Games";
                Lable3.text = "Two scatters Retrigger Feature";
                break;
            case "MonsterBride":
                Lable1.text = "First Reel WILD Replication Feature";
                Lable2.text = "Win Up to 10 Free Games";
                Lable3.text = "Two scatters Retrigger Feature";
                break;
            // BeautifulOutlaws uses the same strings as JokersFortune, KittyMillions and
            // FairyForest but in a different order. Lable2 and Lable3 are swapped, so the same
            // fact appears on different lines depending on the game.
            case "BeautifulOutlaws":
                Lable1.text = "Progressive Jackpot Feature";
                Lable2.text = "WILD Reels in Free Spins";
                Lable3.text = "Win Up to 10 Free Games";
                break;
            case "JokersFortune":
                Lable1.text = "Progressive Jackpot Feature";
                Lable2.text = "Win Up to 10 Free Games";
                Lable3.text = "WILD Reels in Free Spins";
                break;
            case "KittyMillions":
                Lable1.text = "Progressive Jackpot Feature";
                Lable2.text = "Win Up to 10 Free Games";
                Lable3.text = "WILD Reels in Free Spins";
                break;
            case "FairyForest":
                Lable1.text = "Progressive Jackpot Feature";
                Lable2.text = "Win Up to 10 Free Games";
                Lable3.text = "WILD Reels in Free Spins";
                break;
            // VampireCash and WitchyWitch share text. The free-game count in Lable2 is paired with
            // a multiplier line in Lable3.
            case "VampireCash":
                Lable1.text = "Replicating Reels Feature";
                Lable2.text = "Win Up to 6 Free Games";
                Lable3.text = "Win Multiplier Feature in Free Games";
                break;
            case "WitchyWitch":
                Lable1.text = "Replicating Reels Feature";
                Lable2.text = "Win Up to 6 Free Games";
                Lable3.text = "Win Multiplier Feature in Free Games";
                break;
            case "GoldenPhoenix":
                Lable1.text = "Random WILD Multiplier Feature";
                Lable2.text = "Golden Eggs Bonus Game";
                Lable3.text = "Win Up to 10 Free Games";
                break;
            case "NileQueen":
                Lable1.text = "WILD Win Multiplier Feature";
                Lable2.text = "Win Up to 20 Free Games";
                Lable3.text = "Progressive Queen's Symbol Feature";
                break;
            case "SantasGift":
                Lable1.text = "Lock and Spin Feature";
                Lable2.text = "Win Up to 10 Free Games";
                Lable3.text = "Minor, Major and Grand Jackpots";
                break;
            case "LuckyValentine":
                Lable1.text = "Lock and Spin Feature";
                Lable2.text = "Win Up to 10 Free Games";
                Lable3.text = "Minor, Major and Grand Jackpots";
                break;
            case "ThunderMoon":
                Lable1.text = "Lock and Spin Feature";
                Lable2.text = "Win Up to 10 Free Games";
                Lable3.text = "Minor, Major and Grand Jackpots";
                break;
            // JadePrincess and FrozenWild share text, while FrozenWildII near the top is a
            // separate key with different lines.
            case "JadePrincess":
                Lable1.text = "Random WILD Blocks Feature";
                Lable2.text = "Win Up to 20 Free Games";
                Lable3.text = "WILD Substitutes for all except Scatter";
                break;
            case "FrozenWild":
                Lable1.text = "Random WILD Blocks Feature";
                Lable2.text = "Win Up to 20 Free Games";
                Lable3.text = "WILD Substitutes for all except Scatter";
                break;
            // Four keys from TikiTahiti through CherrySpring share these lines. Lable3 gives an
            // additional retrigger count on top of the Lable2 count, not a replacement for it.
            case "TikiTahiti":
                Lable1.text = "Twin Symbol Feature";
                Lable2.text = "Win Up to 9 Free Games";
                Lable3.text = "Retrigger Up to 19 More Free Games";
                break;
            case "OceanWonders":
                Lable1.text = "Twin Symbol Feature";
                Lable2.text = "Win Up to 9 Free Games";
                Lable3.text = "Retrigger Up to 19 More Free Games";
                break;
            case "WildWildVegas":
                Lable1.text = "Twin Symbol Feature";
                Lable2.text = "Win Up to 9 Free Games";
                Lable3.text = "Retrigger Up to 19 More Free Games";
                break;
            case "CherrySpring":
                Lable1.text = "Twin Symbol Feature";
                Lable2.text = "Win Up to 9 Free Games";
                Lable3.text = "Retrigger Up to 19 More Free Games";
                break;
            // GoldenWest and GoldenWestII differ only in Lable3, which says "Three" in one and
            // "Four" in the other. KungFuTemple and MagicRiches below repeat GoldenWest's text.
            case "GoldenWest":
                Lable1.text = "WILD Win Multiplier Feature";
                Lable2.text = "Win Up to 10 Free Games";
                Lable3.text = "Three Free Games Options";
                break;
            case "GoldenWestII":
                Lable1.text = "WILD Win Multiplier Feature";
                Lable2.text = "Win Up to 10 Free Games";
                Lable3.text = "Four Free Games Options";
                break;
            case "KungFuTemple":
                Lable1.text = "WILD Win Multiplier Feature";
                Lable2.text = "Win Up to 10 Free Games";
                Lable3.text = "Three Free Games Options";
                break;
            case "MagicRiches":
                Lable1.text = "WILD Win Multiplier Feature";
                Lable2.text = "Win Up to 10 Free Games";
                Lable3.text = "Three Free Games Options";
                break;
            case "StoneFortune":
                Lable1.text = "WILD Win Multiplier Feature";
                Lable2.text = "WILD Changer Feature";
                Lable3.text = "Win Up to 15 Free Games";
                break;
            case "JungleWildII":
                Lable1.text = "WILD Win Multiplier Feature";
                Lable2.text = "WILD Changer Feature";
                Lable3.text = "Win Up to 15 Free Games";
                break;
            // WinterMagic and LovelySkulls are distinct from their "II" counterparts near the top,
            // which describe a WILD reel instead of two WILD stacks.
            case "WinterMagic":
                Lable1.text = "Full Stack Triggers 2 WILD Stacks";
                Lable2.text = "Win Up to 12 free games";
                Lable3.text = "Stacked Symbols";
                break;
            case "LovelySkulls":
                Lable1.text = "Full Stack Triggers 2 WILD Stacks";
                Lable2.text = "Win Up to 12 free games";
                Lable3.text = "Stacked Symobls";
                break;
            // MagicLeprechaun and MagicLeprechaun2 share text. GeniesWish3 keeps their last two
            // lines and changes only Lable1.
            case "MagicLeprechaun":
                Lable1.text = "End of the Rainbow Bonus Game";
                Lable2.text = "Wheel Bonus Feature";
                Lable3.text = "Win Up to 7 Free Games";
                break;
            case "MagicLeprechaun2":
                Lable1.text = "End of the Rainbow Bonus Game";
                Lable2.text = "Wheel Bonus Feature";
                Lable3.text = "Win Up to 7 Free Games";
                break;
            case "GeniesWish3":
                Lable1.text = "Genie Bonus Game";
                Lable2.text = "Wheel Bonus Feature";
                Lable3.text = "Win Up to 7 Free Games";
                break;
            case "FirePrincess":
                Lable1.text = "Fire Symbol Bonus";
                Lable2.text = "Giant Symbol for Bigger Win";
                Lable3.text = "Win Multiplier in Free Games";
                break;
            // SnowQueen and MedusaGold share these lines, with the multiplier ceiling stated in
            // Lable1 and the count in Lable3.
            case "SnowQueen":
                Lable1.text = "Win Multiplier Up to 10X";
                Lable2.text = "Fixed WILD Reel in Free Games";
                Lable3.text = "Win Up to 10 Free Games";
                break;
            case "MedusaGold":
                Lable1.text = "Win Multiplier Up to 10X";
                Lable2.text = "Fixed WILD Reel in Free Games";
                Lable3.text = "Win Up to 10 Free Games";
                break;
            case "AmazonTreasure":
                Lable1.text = "Leapy Froggy WILD Changer Feature";
                Lable2.text = "Win Up to 20 Free Games";
                Lable3.text = "WILD Substitutes for all except Scatter";
                break;
            // JungleRaider's Lable3 describes a task reward, not a count or a WILD rule.
            case "JungleRaider":
                Lable1.text = "3x3 Giant Symbol Feature";
                Lable2.text = "Win Up to 6 Free Games";
                Lable3.text = "Finish Task to Earn Bonus Coins";
                break;
            case "PandorasGifts":
                Lable1.text = "Treasure Box Awards WILD Reels";
                Lable2.text = "Win Up to 20 Free Games";
                Lable3.text = "WILD Substitutes for all except Scatter";
                break;
            case "LuckyDragon":
                Lable1.text = "Treasure Box Awards WILD Reels";
                Lable2.text = "Win Up to 20 Free Games";
                Lable3.text = "WILD Substitutes for all except Scatter";
                break;
            // RoseAndBeast and LittleRed share only their Lable1 text. Their Lable2 lines differ,
            // and so do their free-game counts in Lable3.
            case "RoseAndBeast":
                Lable1.text = "5 Step Bonus Feature";
                Lable2.text = "WILD Win Multiplier Feature";
                Lable3.text = "Win Up to 7 Free Games";
                break;
            case "LittleRed":
                Lable1.text = "5 Step Bonus Feature";
                Lable2.text = "Fixed WILD Reel in Free Games";
                Lable3.text = "Win Up to 9 Free Games";
                break;
            case "WonderlandParty3":
                Lable1.text = "Full First Reel Wins 2 Respins";
                Lable2.text = "Win Up to 10 Free Spins";
                Lable3.text = "WILD Changer Feature";
                break;
            case "BeeWild":
                Lable1.text = "Full First Reel Wins 2 Respins";
                Lable2.text = "Win Up to 10 Free Spins";
                Lable3.text = "WILD Changer Feature";
                break;
            // FortuneKitty, MunichParty2 and TajTreasure share these lines.
            case "FortuneKitty":
                Lable1.text = "End-to-end WILD Feature";
                Lable2.text = "Win Up to 10 Free Games";
                Lable3.text = "WILD Substitutes for all except Scatter";
                break;
            case "MunichParty2":
                Lable1.text = "End-to-end WILD Feature";
                Lable2.text = "Win Up to 10 Free Games";
                Lable3.text = "WILD Substitutes for all except Scatter";
                break;
            case "TajTreasure":
                Lable1.text = "End-to-end WILD Feature";
                Lable2.text = "Win Up to 10 Free Games";
                Lable3.text = "WILD Substitutes for all except Scatter";
                break;
            case "MagicFortune":
                Lable1.text = "WILD Reel with Win Multiplier";
                Lable2.text = "Sticky WILDs in Free Games";
                Lable3.text = "Win Up to 16 Free Games";
                break;
            // ArcticWild and LuckyCracker share text, and JungleMoney and VampireNight reuse only
            // their Lable1 wording.
            case "ArcticWild":
                Lable1.text = "Extra WILDs Feature";
                Lable2.text = "WILD Win Multiplier Feature";
                Lable3.text = "Win Up to 16 Free Games";
                break;
            case "LuckyCracker":
                Lable1.text = "Extra WILDs Feature";
                Lable2.text = "WILD Win Multiplier Feature";
                Lable3.text = "Win Up to 16 Free Games";
                break;
            case "WildMardigras":
                Lable1.text = "Second Chance to Win Free Games";
                Lable2.text = "WILD Symbol Changer in Free Spins";
                Lable3.text = "Win Up to 16 Free Games";
                break;
            case "JungleMoney":
                Lable1.text = "Extra WILDs Feature";
                Lable2.text = "Two WILD Reels Feature";
                Lable3.text = "Win Up to 16 Free Games";
                break;
            case "VampireNight":
                Lable1.text = "Extra WILDs feature";
                Lable2.text = "WILD Win multiplier feature";
                Lable3.text = "Win Up to 12 Free Games";
                break;
            // ThreePandas, ThreePenguins and ThreePuppies write identical lines.
            case "ThreePandas":
                Lable1.text = "Double and Triple Symbol Feature";
                Lable2.text = "Free Game Options Feature";
                Lable3.text = "Win Up to 10 Free Games";
                break;
            case "ThreePenguins":
                Lable1.text = "Double and Triple Symbol Feature";
                Lable2.text = "Free Game Options Feature";
                Lable3.text = "Win Up to 10 Free Games";
                break;
            case "ThreePuppies":
                Lable1.text = "Double and Triple Symbol Feature";
                Lable2.text = "Free Game Options Feature";
                Lable3.text = "Win Up to 10 Free Games";
                break;
            // FarmFortune and PirateCash share text, with the jackpot tiers in Lable2 rather than
            // in Lable3, where FestiveLanterns and its group put them.
            case "FarmFortune":
                Lable1.text = "Fixed WILD reel in free games";
                Lable2.text = "Minor, Major and Grand jackpots";
                Lable3.text = "WILD Substitutes for all except Scatter";
                break;
            case "PirateCash":
                Lable1.text = "Fixed WILD reel in free games";
                Lable2.text = "Minor, Major and Grand jackpots";
                Lable3.text = "WILD Substitutes for all except Scatter";
                break;
            // MysticCats2 and WolfMoon share text.
            case "MysticCats2":
                Lable1.text = "Fixed WILD Reel in Free Games";
                Lable2.text = "Extra Free Games Feature";
                Lable3.text = "Win Up to 21 Free Games";
                break;
            case "WolfMoon":
                Lable1.text = "Fixed WILD Reel in Free Games";
                Lable2.text = "Extra Free Games Feature";
                Lable3.text = "Win Up to 21 Free Games";
                break;
            // The entries from here to the default branch each have their own combination of
            // lines, so any change here affects only that single game.
            case "WildSafari2":
                Lable1.text = "Expanding WILD feature";
                Lable2.text = "Spot-A-Zebra bonus game";
                Lable3.text = "Win Up to 10 free games";
                break;
            case "BonjourParis":
                Lable1.text = "Random WILD Changer feature";
                Lable2.text = "Fixed WILD reel in free games";
                Lable3.text = "WILD Substitutes for all except Scatter";
                break;
            case "HattersTrick2":
                Lable1.text = "Hatter's Tea Party bonus game";
                Lable2.text = "Wheel bonus feature";
                Lable3.text = "WILD Substitutes for all except Scatter";
                break;
            case "RioCanival4":
                Lable1.text = "Expanding WILD Feature";
                Lable2.text = "Wheel Bonus Feature";
                Lable3.text = "Win Up to 6 Free Games";
                break;
            case "WitchWays":
                Lable1.text = "Replicating Reel feature";
                Lable2.text = "Stewing Bubble bonus feature";
                Lable3.text = "Win Up to 15 free spins";
                break;
            case "DiamondQueen":
                Lable1.text = "Crack A Safe bonus game";
                Lable2.text = "Collection bonus feature";
                Lable3.text = "Win Up to 8 free spins";
                break;
            // Mermaid3 puts the giant-symbol line first. IcePrincess and FirePrincess carry the
            // same feature in Lable2.
            case "Mermaid3":
                Lable1.text = "Giant symbol for bigger wins";
                Lable2.text = "Win Up to 10 free spins";
                Lable3.text = "WILD Substitutes for all except Scatter";
                break;
            case "AlohaBeach":
                Lable1.text = "Collection feature";
                Lable2.text = "Replicating Reel feature";
                Lable3.text = "WILD Substitutes for all except Scatter";
                break;
            // The default branch is reached for any name without a matching case, including null.
            // Blanking all three labels keeps a previous game's tips from showing under an
            // unlisted one. A newly added mission therefore shows empty labels until a case with
            // its exact name is added above.
            default:
                Lable1.text = string.Empty;
                Lable2.text = string.Empty;
                Lable3.text = string.Empty;
                break;
        }
	}
}
