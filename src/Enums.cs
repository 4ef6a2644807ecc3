/*
 * Groups the game's enums with string tables kept beside them. Several arrays list one entry per
 * value of the enum with the like name, in the same order, so casting a member to int indexes its
 * text. Reordering, inserting or removing a member therefore needs the same change in its array.
 * Other arrays hold display names, per-character speech lines and share captions; they are indexed
 * by position alone.
 */
using UnityEngine;

public static class Enums {
    /// <summary>
    /// Members have no explicit values, so NONE is 0, REVIVE 1 and DAILYBONUS 2; an unassigned
    /// RewardType field defaults to NONE.
    /// </summary>
    public enum RewardType
    {
        NONE,
        REVIVE,
        DAILYBONUS
    }

    /// <summary>
    /// Indexes both _PlayerSkin and _PlayerName. None is 0, and its name entry is empty; Robot is
    /// 2, and _PlayerName[2] is "Iron Boy".
    /// </summary>
    public enum PlayerSkin
    {
        None = 0,
        Ninja,
        Robot,
        Cowboy,
        Pig,
        Panda        
    }
    public enum BombSkin
    {
        BombLong = 0,
        BombShort
    }
    /// <summary>
    /// Each value indexes _Scene. For example, GamePlay is 3 and _Scene[3] is "Scene-Playing"; both
    /// lists have seven entries.
    /// </summary>
    public enum Scene
    {
        Startup = 0,
        GameInit,
        GameMenu,
        GamePlay,
        NinjaName,
        GDPR,
        Tutorial
    }
    /// <summary>
    /// Values are not contiguous. Tiles, Player and Bombs are 1 to 3. Diamonds restarts at 30, so
    /// Shields is 31. ShieldsEffect restarts at 60, making DiamondsEffect 61, ExploseLine_I 62 and
    /// ExploseLine_II 63.
    /// </summary>
    public enum PoolID
    {
        None = 0,
        Tiles,
        Player,
        Bombs,
        Diamonds = 30,
        Shields,
        ShieldsEffect = 60,
        DiamondsEffect,
        ExploseLine_I,
        ExploseLine_II
    }
    /// <summary>
    /// Order matches _Tags, so _Tags[(int)Tags.Items] is "Items" and DeathLines maps to index 3.
    /// </summary>
    public enum Tags
    {
        Default = 0,
        Player,
        Items,
        DeathLines,
        Shields
    }
    public enum GameState
    {
        None = 0,
        Pause,
        Playing,        
        GameOver
    }
    public enum ItemGame
    {
        Diamonds = 0,
        Shield
    }
    public enum ItemIndex
    {
        None = 0,
        Bombs,
        Death,
        Player,
        Items,
        PlayerMoving
    }
    public enum PlayerAnimation
    {
        Appear = 0,
        DisAppear,
        Idle,
        Die
    }
    public enum BombAnimation
    {
        Appear = 0,
        Explosion,
        Idle
    }
    /// <summary>
    /// Positions match _ShieldAnimation: Appear is 0, Disapper is 1 and Idle is 2.
    /// </summary>
    public enum ShieldAnimation
    {
        Appear = 0,
        Disapper,
        Idle
    }
    public enum ItemAnimation
    {
        Appear = 0,
        Disappear,
        Idle
    }

    public enum PlayerState
    {
        Appear = 0,
        Disappear,
        Die,
        Idle
    }
    public enum MusicIndex
    {
        Menu = 0,
        Backgrounds,        
    }
    public enum SoundIndex
    {
        None=0,
        Press,
        BombAppear,
        ShortBombEplose,
        EndGame,
        HitScreen,
        NinjaHitbomb,
        LongBombExplose,
        EatItem
    }
    /// <summary>
    /// Values are implicit, running from NONE at 0 through CLOSED at 5.
    /// </summary>
    public enum AdClosed_Action
    {
		NONE,
		RETRY,
		REVIVE,
		GOHOME,
		REWARD,
		CLOSED
    }

	public static string[] _Tags        = new string[] {"Default","Player","Items","DeathLines","Shields"};
    public static string[] _Scene       = new string[] {"Scene-Startup", "Scene-Init", "Scene-Menu", "Scene-Playing","Scene-NinjaName","Scene-GDPR","Scene-Tutorial"};
    public static string[] _PlayerAnimation = new string[] { "Appear", "Disappear", "Idle", "Die" };
    public static string[] _BombAnimation   = new string[] { "Appear", "Explosion", "Idle" };
    public static string[] _ShieldAnimation = new string[] { "Appear", "Disappear", "Idle" };
    public static string[] _ItemAnimation   = new string[] { "Appear", "Disappear", "Idle" };
    public static string[] _PlayerSkin      = new string[] { "None", "NinJa", "Robot", "Cowboy","Pig","Panda" };
    public static string[] _PlayerName      = new string[] { string.Empty,"Ninja Kid","Iron Boy","Cowman","Piggy Sensei","Panda Sama" };
    /// <summary>
    /// Six entries alternate empty and filled: indices 0, 2 and 4 are empty, and 1, 3 and 5 hold
    /// the lines. The other character speech arrays below use the same layout.
    /// </summary>
    public static string[] _SpeechesNinjaKid 
                                            = new string[] { string.Empty, "Yo! I am Ninja Kid :o)",
                                                            string.Empty, "How does a ninja\ndeal with fear?",
                                                            string.Empty, "Jump jump jump...\nwe're going to the Moon."
                                                           };

    public static string[] _SpeechesIronBoy = new string[] { string.Empty, "Iron Boy is my name.",
                                                            string.Empty, "Sometimes you gotta jump\nbefore you can walk.",
                                                            string.Empty, "I jump with rocket shoes."
                                                          };

    public static string[] _SpeechesCowman  = new string[] { string.Empty, "Howdy partner.",
                                                             string.Empty, "Get up. Look up. Jump up.\nNever give up.",
                                                             string.Empty, "Real cowmen never run,\nthey just jump."
                                                            };

    public static string[] _SpeechesPiggySensei
                                            = new string[] { string.Empty, "Oink oink oikin.",
                                                             string.Empty, "Boo boo.",
                                                             string.Empty, "Goro-goro-goro."
                                                           };

    public static string[] _SpeechesPandaSama = new string[] { string.Empty, "Skadoosh",
                                                               string.Empty, "There is no secret ingredient,\nit's just you.",
                                                               string.Empty, "You must let go of\nthe illusion of control."
                                                              };
                                                                  
    /// <summary>
    /// Entry i refers to the skin with value i+1. Index 1 names Iron Boy (Robot, 2), and index 4
    /// names Panda Sama (5). Index 0 is empty, and every other entry starts with a line break.
    /// </summary>
    public static string[] _SpeechesMoreGems= new string[]  { string.Empty,
                                                              "\nto unlock Iron Boy.", 
                                                              "\nto unlock Cowman.",
                                                              "\nto unlock Piggy Sensei.",
                                                              "\nto unlock Panda Sama."
                                                            };

    /// <summary>
    /// Matches BombSkin, with BombLong at 0 and BombShort at 1.
    /// </summary>
    public static string[] _BombSkin        = new string[] { "BombLong", "BombShort" };

    /// <summary>
    /// Four captions with no matching enum, so a valid index runs from 0 to 3.
    /// </summary>
    public static string[] _MegacoolShareText =
    {
        "Watch my ninja jumping skill in #NinjaVsBomb",
        "Beat my score in this funny game #NinjaVsBomb",
        "Sometimes you gotta jump before you can walk. #NinjaVsBomb",
        "Jump jump jump... we're going to the Moon. #NinjaVsBomb",
    };
}
