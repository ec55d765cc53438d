/*
 * Keeps a fixed table of stat presets, one per eraser number, and reads and writes the player's
 * eraser choices through PlayerPrefs. GetPuckStatus resolves a number to a preset: a table row
 * below CustomDataManager.ERASER_FIRST_NO, or one shared custom preset at and above it. Called
 * with no argument, it resolves the number saved by SetUsePuckNo. The other members are get/set
 * pairs over single saved values: the local selection and colour, two online colour slots split by
 * a bool, four multiplayer slots and a rival's custom-eraser string. Every member is static, so
 * none of this depends on a component instance.
 */
using UnityEngine;

public class PuckStatusManager : MonoBehaviour {
    //保存データのキー
    static string PREF_PACK_TYPE = "PREF_PACK_TYPE";
    /// <summary>
    /// These strings are the PlayerPrefs keys. Renaming one leaves values saved under the old name
    /// unread, so the getters fall back to their defaults.
    /// </summary>
    static string PREF_ERASER_COLOR_TYPE = "PREF_ERASER_COLOR_TYPE";
    /// <summary>
    /// Only a prefix: the online colour methods append 0 or 1 to it.
    /// </summary>
    static string PREF_ONLINE_ERASER_COLOR_TYPE = "PREF_ONLINE_ERASER_COLOR_TYPE";
    /// <summary>
    /// The four player keys are chosen by player number 0–3 in the multi-use switches.
    /// </summary>
    static string ERASER_TYPE_PLAYER1 = "ERASER_TYPE_PLAYER1";
    static string ERASER_TYPE_PLAYER2 = "ERASER_TYPE_PLAYER2";
    static string ERASER_TYPE_PLAYER3 = "ERASER_TYPE_PLAYER3";
    static string ERASER_TYPE_PLAYER4 = "ERASER_TYPE_PLAYER4";
    //ショット速度限界値
    public static float PUCK_SPEED_MIN = 100f;
    /// <summary>
    /// These bounds are static but neither const nor readonly, so any code can reassign them at
    /// runtime. The pairs are speed 100–200, power 1–10 and stock 150–200.
    /// </summary>
    public static float PUCK_SPEED_MAX = 200f;
    //ショットパワー限界値
    public static float PUCK_POWER_MIN = 1f;
    public static float PUCK_POWER_MAX = 10f;
    //ストック数限界値
    public static float PUCK_STOCK_MIN = 150f;
    public static float PUCK_STOCK_MAX = 200f;

    /// <summary>
    /// After NONE, members take consecutive implicit values: SPIN_SHOT is 1 and HEAL_STOCK is 5.
    /// Inserting a member shifts the numbers of every member after it.
    /// </summary>
    public enum SPECIAL_ABILITY {
        NONE = 0,     //特殊能力なし
        SPIN_SHOT,      //回転ショット
        MINIMUM,        //ピューニ
        INVALIDITY_WARP,//無効化ワープ
        BREAK_CLYSTAL,  //クリスタル大好き
        HEAL_STOCK,     //回復ショット
    }

    /// <summary>
    /// The one key here stored as a string, holding the rival's custom-eraser data.
    /// </summary>
    static string PREF_RIVAL_CUSTOM_ERASER = "PREF_RIVAL_CUSTOM_ERASER";
    //消しゴムのステータス
    static PuckStatus[] mPuckStatus = new PuckStatus[]{
        new PuckStatus( 150.0f,           0.1f,   50.0f,  1,  0 ,150.0f   ,true, 0),//消しゴム0
        new PuckStatus( 150.0f,           0.1f,  50.0f,  1,  1 ,150.0f    ,true, 0),//消しゴム1
        new PuckStatus( 143.0f,          0.16f,   40.0f, 1,  2 ,125.0f    ,true, 0),//消しゴム2
        new PuckStatus( 150.0f, 0.1f ,   50.0f,   1,  3 ,150.0f         ,true, 0),//消しゴム3
        new PuckStatus( 150.0f, 0.3f,    50.0f,        1,  4 ,150.0f    ,true, 0),//消しゴム4
        new PuckStatus( 90.0f, 0.25f,   30.0f,  1,  5, 90.0f            ,true, 0),//消しゴム5
        new PuckStatus( 130.0f, 0.1f,    30.0f,  1,  6, 100.0f          ,false, 0),//消しゴム6
        new PuckStatus( 150.0f, 0.1f,    40.0f,  1,  7, 140.0f          ,true, 0),//消しゴム7
        new PuckStatus( 140.0f, 0.2f,    35.0f,        1,  8,  120.0f    ,true, 0),//消しゴム8
        new PuckStatus( 120.0f, 0.2f,    30.0f,  1,  9,  80.0f           ,true, 0),//消しゴム9
        new PuckStatus( 120.0f, 0.2f, 20.0f ,   1,  10 ,90.0f           ,true, 0),//消しゴム10
        new PuckStatus( 130.0f, 0.2f,  30.0f,   1,   11,  110.0f        ,true, 0),//消しゴム11
        new PuckStatus( 130.0f, 0.2f,    30.0f,  1,  12, 100.0f         ,true, 0), //消しゴム12
        new PuckStatus( 135.0f, 0.23f,   30.0f,  1,  13, 115.0f         ,true, 0),//消しゴム13
        new PuckStatus( 140.0f, 0.2f,    15.0f,       1,  14,90.0f      ,true, 0),//消しゴム14
        new PuckStatus( 130.0f, 0.25f,    25.0f,       1,  15 ,90.0f     ,true, 0),//消しゴム15
        new PuckStatus( 135.0f, 0.25f,    20.0f,       1,  16 ,100.0f    ,true, 0),//消しゴム16
        new PuckStatus( 120.0f, 0.36f,     20.0f,      1,  17, 70.0f     ,false, 0),//消しゴム17
        new PuckStatus( 120.0f, 0.2f,    20.0f,       1,  18 ,80.0f      ,true, 0),//消しゴム18
        new PuckStatus( 145.0f, 0.2f,   30.0f,       1,  19, 130.0f      ,true, 0),//消しゴム19
        new PuckStatus( 120.0f, 0.24f,   10.0f,       1,  20, 70.0f      ,true, 0),//消しゴム20
        new PuckStatus( 150.0f, 0.1f, 30.0f,     1,  21, 100.0f           ,true, 500),//消しゴム21
        new PuckStatus( 150.0f, 0.16f,   30.0f,       1,  22, 100.0f      ,true, 1000),//消しゴム22
        new PuckStatus( 150.0f, 0.17f,   30.0f,     1,  23, 100.0f        ,true, 1000),//消しゴム23
        new PuckStatus( 150.0f, 0.18f,   45.0f,    1,  24, 100.0f       ,true, 2000),//消しゴム24
        new PuckStatus( 110.0f, 0.2f,  40.0f,    1,  25, 90.0f           ,true, 0),//消しゴム25
        new PuckStatus( 130.0f, 0.27f,     20.0f,     1,  26, 100.0f     ,true, 0),//消しゴム26
        new PuckStatus( 110.0f, 0.27f,     10.0f,     1,  27,  70f      ,true, 0),//消しゴム27
        new PuckStatus( 110.0f, 0.25f,     15.0f, 1,  28,90.0f,         true, 0),//消しゴム28
        new PuckStatus( 110.0f, 0.23f,    20.0f,   1,  29,80.0f,         true, 0),//消しゴム29
        new PuckStatus( 110.0f, 0.13f,    40.0f,       1,  30,90.0f        ,true, 0),//消しゴム30
        new PuckStatus( 100.0f, 0.2f,     15.0f, 1,  31,80.0f         ,true, 0),//消しゴム31
        new PuckStatus( 120.0f, 0.23f,     20.0f, 1,  32, 80.0f,         true, 0),//消しゴム32
        new PuckStatus( 110.0f, 0.23f,    20.0f,   1,  33, 70.0f        ,true, 0),//消しゴム33
        new PuckStatus( 140.0f, 0.13f,    30.0f, 1,  34, 90.0f          ,true, 1000),//消しゴム34
        new PuckStatus( 130.0f, 0.2f,    30.0f, 1,  35, 80.0f            ,true, 1000),//消しゴム35
        new PuckStatus( 150.0f, 0.14f,   40.0f, 1,  36, 90.0f           ,true, 2000),//消しゴム36
        new PuckStatus( 150.0f, 0.15f,  40.0f,   1,  37, 90.0f          ,true, 2000),//消しゴム37
        new PuckStatus( 145.0f, 0.2f,  40.0f,   1,  38, 90.0f           ,true, 0),//消しゴム38
        new PuckStatus( 140.0f, 0.2f,     25.0f, 1,  39, 90.0f,          true, 0),//消しゴム39
        new PuckStatus( 140.0f, 0.15f,  30.0f, 1,  40, 90.0f            ,true, 0),//消しゴム40
        new PuckStatus( 150.0f, 0.19f,    43.0f, 1,  41, 90.0f          ,true, 0),//消しゴム41
        new PuckStatus( 120.0f, 0.15f,   30.0f, 1,  42, 90.0f           ,true, 0),//消しゴム42
        new PuckStatus( 120.0f, 0.2f,  30.0f, 1,  43, 100.0f          ,true, 0),//消しゴム43
        new PuckStatus( 120.0f, 0.2f,  30.0f, 1,  44, 100.0f          ,true, 0),//消しゴム44
        new PuckStatus( 145.0f, 0.15f,   40.0f, 1,  45, 90.0f           ,true, 0),//消しゴム45
        new PuckStatus( 130.0f, 0.2f, 40.0f,   1,  46, 100.0f           ,true, 0),//消しゴム46
        new PuckStatus( 135.0f, 0.2f, 40.0f,   1,  47, 80.0f                ,true, 0),//消しゴム47
        new PuckStatus( 150.0f, 0.2f,    50.0f,           1,  48, 130.0f    ,true, 0),//消しゴム48
        new PuckStatus( 140.0f, 0.22f,    50.0f,           1,   49, 120.0f ,true, 0),//消しゴム49
        new PuckStatus( 150.0f, 0.2f,    40.0f,           1,  50, 130.0f   ,true, 0),//消しゴム50
        new PuckStatus( 145.0f, 0.15f,     25.0f,        1,   51, 125.0f   ,true, 0),//消しゴム51
        new PuckStatus( 150.0f, 0.2f,   20.0f,           1,  52, 115.0f    ,true, 0),//消しゴム52
        new PuckStatus( 150.0f, 0.2f,   20.0f,           1,   53, 115.0f   ,true, 0),//消しゴム53
        new PuckStatus( 120.0f, 0.1f,    30.0f,           1,   54, 80.0f    ,true, 0),//消しゴム54
        new PuckStatus( 150.0f, 0.1f,    40.0f,           1,   55, 90.0f    ,true, 0),//消しゴム55
        new PuckStatus( 149.0f, 0.15f,    45.0f,        1,    56, 100.0f  ,true, 0),//消しゴム56
        new PuckStatus( 140.0f, 0.2f,     25.0f,        1,     57, 90.0f   ,true, 0),//消しゴム57
        new PuckStatus( 140.0f, 0.15f,    40.0f,    1,    58,  80.0f,true, 0),//消しゴム58
        new PuckStatus( 130.0f, 0.15f,    20.0f,    1,    59,  90.0f,true, 0),//消しゴム59
        new PuckStatus( 140.0f, 0.12f,    40.0f,    1,    60,  130.0f ,true, 1000),//消しゴム60
        new PuckStatus( 135.0f, 0.12f,    40.0f,    1,    61,  120.0f ,true, 2000),//消しゴム61
        new PuckStatus( 150.0f, 0.2f,    40.0f,    1,    62,  130.0f  ,true, 2000),//消しゴム62
        new PuckStatus( 150.0f, 0.12f,    40.0f,    1,    63, 120.0f   ,true, 1000),//消しゴム63
        new PuckStatus( 140.0f, 0.15f,    20.0f,    1,    64, 115.0f   ,true, 0),//消しゴム64
        new PuckStatus( 140.0f, 0.17f,    40.0f,    1,    65, 130.0f   ,true, 0),//消しゴム65
        new PuckStatus( 145.0f, 0.17f,    45.0f,    1,    66, 80.0f    ,true, 0),//消しゴム66
        new PuckStatus( 150.0f, 0.2f,    40.0f,    1,    67, 90.0f     ,true, 0),//消しゴム67
        new PuckStatus( 140.0f, 0.2f,    50.0f,    1,    68, 100.0f    ,true, 0),//消しゴム68
        new PuckStatus( 140.0f, 0.13f,    40.0f,    1,    69, 90.0f    ,true, 0),//消しゴム69
        new PuckStatus( 140.0f, 0.22f,    40.0f,    1,    70, 120.0f    ,true, 0),//消しゴム70
        new PuckStatus( 140.0f, 0.22f,    40.0f,    1,    71, 120.0f  ,true, 0),//消しゴム71
        new PuckStatus( 140.0f, 0.22f,    40.0f,    1,    72, 120.0f  ,true, 0),//消しゴム72
        new PuckStatus( 140.0f, 0.22f,    40.0f,    1,    73, 120.0f  ,true, 0),//消しゴム73
        new PuckStatus( 140.0f, 0.2f,    40.0f,    1,    74, 120.0f   ,true, 0),//消しゴム74
        new PuckStatus( 150.0f, 0.18f,    45.0f,    1,    75, 120.0f   ,true, 0),//消しゴム75
        new PuckStatus( 130.0f, 0.2f,    40.0f,    1,    76, 80.0f    ,true, 1000),//消しゴム76
        new PuckStatus( 150.0f, 0.2f,    40.0f,    1,    77, 90.0f    ,true, 1000),//消しゴム77
        new PuckStatus( 140.0f, 0.14f,    50.0f,    1,    78, 100.0f    ,true, 2000),//消しゴム78
        new PuckStatus( 150.0f, 0.17f,    45.0f,    1,    79, 90.0f   ,true, 2000),//消しゴム79
        new PuckStatus( 130.0f, 0.14f,    40.0f,    1,    80, 90.0f    ,true, 1000),//消しゴム80
        new PuckStatus( 130.0f, 0.14f,    40.0f,    1,    81, 90.0f    ,true, 1000),//消しゴム81
        new PuckStatus( 140.0f, 0.16f,    40.0f,    1,    82, 90.0f    ,true, 2000),//消しゴム82
        new PuckStatus( 140.0f, 0.17f,    40.0f,    1,    83, 90.0f    ,true, 2000),//消しゴム83
        new PuckStatus( 140.0f, 0.14f,    40.0f,    1,    84, 120.0f   ,true, 0),//消しゴム84
        new PuckStatus( 140.0f, 0.14f,    40.0f,    1,    85, 120.0f   ,true, 0),//消しゴム85
        new PuckStatus( 150.0f, 0.12f,    40.0f,    1,    86, 90.0f    ,true, 1000),//消しゴム86
        new PuckStatus( 150.0f, 0.18f,    45.0f,    1,    87, 90.0f    ,true, 1000),//消しゴム87
        new PuckStatus( 145.0f, 0.17f,    45.0f,    1,    88, 90.0f    ,true, 2000),//消しゴム88
        new PuckStatus( 140.0f, 0.15f,    40.0f,    1,    89, 90.0f    ,true, 2000),//消しゴム89
        new PuckStatus( 150.0f, 0.15f,    40.0f,    1,    90, 90.0f    ,true, 1000),//消しゴム90
        new PuckStatus( 150.0f, 0.18f,    40.0f,    1,    91, 90.0f    ,true, 1000),//消しゴム91
        new PuckStatus( 147.0f, 0.11f,    40.0f,    1,    92, 90.0f    ,true, 2000),//消しゴム92
        new PuckStatus( 148.0f, 0.16f,    40.0f,    1,    93, 90.0f    ,true, 2000),//消しゴム93
        new PuckStatus( 150.0f, 0.17f,    37.0f,    1,    94, 120.0f   ,true, 0),//消しゴム94
        new PuckStatus( 150.0f, 0.17f,    50.0f,    1,    95, 120.0f   ,true, 0),//消しゴム95
        new PuckStatus( 150.0f, 0.18f,    40.0f,    1,    96, 90.0f    ,true, 1000),//消しゴム96
        new PuckStatus( 150.0f, 0.18f,    40.0f,    1,    97, 90.0f    ,true, 2000),//消しゴム97
        new PuckStatus( 150.0f, 0.18f,    40.0f,    1,    98, 90.0f    ,true, 1000),//消しゴム98
        new PuckStatus( 150.0f, 0.15f,    40.0f,    1,    99, 90.0f    ,true, 2000),//消しゴム99
        new PuckStatus( 147.0f, 0.15f,    40.0f,    1,    100, 120.0f  ,true, 0),//消しゴム100
        new PuckStatus( 147.0f, 0.15f,    40.0f,    1,    101, 120.0f  ,true, 0),//消しゴム101
        new PuckStatus( 140.0f, 0.18f,    30.0f,    1,    102, 90.0f   ,true, 1000),//消しゴム102
        new PuckStatus( 130.0f, 0.18f,    20.0f,    1,    103, 90.0f   ,true, 1000),//消しゴム103
        new PuckStatus( 130.0f, 0.22f,    20.0f,    1,    104, 90.0f   ,true, 2000),//消しゴム104
        new PuckStatus( 150.0f, 0.17f,    40.0f,    1,    105, 90.0f   ,true, 2000),//消しゴム105
        new PuckStatus( 145.0f, 0.2f,    30.0f,    1,    106, 90.0f    ,true, 0),//消しゴム106
        new PuckStatus( 150.0f, 0.17f,    40.0f,    1,    107, 90.0f   ,true, 0),//消しゴム107
        new PuckStatus( 150.0f, 0.17f,    45.0f,    1,    108, 90.0f   ,true, 0),//消しゴム108
        new PuckStatus( 150.0f, 0.13f,    40.0f,    1,    109, 90.0f   ,true, 0),//消しゴム109
        new PuckStatus( 150.0f, 0.13f,    40.0f,    1,    110, 90.0f   ,true, 0),//消しゴム110
        new PuckStatus( 150.5f, 0.145f,    49.0f,    1,    111, 155.0f   ,true, 0),//消しゴム111
        new PuckStatus( 151.5f, 0.155f,    49.0f,    1,    112, 155.0f   ,true, 0),//消しゴム112
        new PuckStatus( 152.5f, 0.165f,    49.0f,    1,    113, 155.0f   ,true, 0),//消しゴム113
        new PuckStatus( 153.5f, 0.175f,    49.0f,    1,    114, 155.0f   ,true, 0),//消しゴム114
        new PuckStatus( 154.5f, 0.185f,    49.0f,    1,    115, 155.0f   ,true, 0),//消しゴム115
        new PuckStatus( 155.5f, 0.195f,    49.0f,    1,    116, 155.0f   ,true, 0),//消しゴム116
        new PuckStatus( 140.0f, 0.14f,    40.0f,    1,    117, 90.0f   ,true, 1000),//消しゴム117
        new PuckStatus( 140.0f, 0.16f,    40.0f,    1,    118, 90.0f   ,true, 1000),//消しゴム118
        new PuckStatus( 147.0f, 0.14f,    42.0f,    1,    119, 90.0f  ,true, 2000),//消しゴム119
        new PuckStatus( 147.0f, 0.15f,    42.0f,    1,    120, 90.0f  ,true, 2000),//消しゴム120
        new PuckStatus( 156.0f, 0.2f,    50.0f,    1,    121, 155.0f   ,true, 0),//消しゴム121
        new PuckStatus( 157.0f, 0.21f,    50.0f,    1,    122, 155.0f   ,true, 0),//消しゴム122
        new PuckStatus( 150.0f, 0.14f,    40.0f,    1,    123, 90.0f    ,true, 1000),//消しゴム123
        new PuckStatus( 150.0f, 0.15f,    35.0f,    1,    124, 90.0f    ,true, 1000),//消しゴム124
        new PuckStatus( 155.0f, 0.19f,    50.0f,    1,    125, 90.0f    ,true, 2000),//消しゴム125
        new PuckStatus( 153.0f, 0.17f,    50.0f,    1,    126, 90.0f    ,true, 2000),//消しゴム126
        new PuckStatus( 156.0f, 0.17f,    50.0f,    1,    127, 90.0f    ,true, 0),//消しゴム127
        new PuckStatus( 110.0f, 0.2f,  30.0f,   1,  128, 80.0f           ,true, 0),//消しゴム06
        new PuckStatus( 130.0f, 0.2f,  30.0f,   1,  129, 110.0f           ,true, 0),//消しゴム07
        new PuckStatus( 120.0f, 0.36f,     20.0f,      1,  130, 70.0f     ,false, 0),//消しゴム17
        new PuckStatus( 152.0f, 0.16f,    48.0f,    1,    131, 90.0f    ,true, 1000),//消しゴム131
        new PuckStatus( 150.0f, 0.16f,    40.0f,    1,    132, 90.0f    ,true, 1000),//消しゴム132
        new PuckStatus( 154.0f, 0.19f,    48.0f,    1,    133, 90.0f    ,true, 2000),//消しゴム133
        new PuckStatus( 153.0f, 0.2f,    48.0f,    1,    134, 90.0f     ,true, 2000),//消しゴム134
        new PuckStatus( 150.0f, 0.2f,    34.0f,    1,    135, 90.0f     ,true, 0),//消しゴム135
        new PuckStatus( 150.0f, 0.2f,    34.0f,    1,    136, 90.0f     ,true, 0),//消しゴム136
        new PuckStatus( 153.0f, 0.17f,    40.0f,    1,    137, 90.0f    ,true, 0),//消しゴム137
        new PuckStatus( 147.0f, 0.2f,    50.0f,    1,    138, 90.0f     ,true, 0),//消しゴム138
        new PuckStatus( 150.0f, 0.17f,    40.0f,    1,    139, 90.0f    ,true, 0),//消しゴム139
        new PuckStatus( 150.0f, 0.2f,    35.0f,    1,    140, 90.0f     ,true, 0),//消しゴム140
        new PuckStatus( 150.0f, 0.15f,    30.0f,    1,    141, 90.0f    ,true, 0),//消しゴム141
        new PuckStatus( 148.0f, 0.15f,    35.0f,    1,    142, 90.0f    ,true, 0),//消しゴム142
        new PuckStatus( 148.0f, 0.15f,    32.0f,    1,    143, 90.0f    ,true, 0),//消しゴム143
        new PuckStatus( 150.0f, 0.19f,    40.0f,    1,    144, 90.0f    ,true, 0),//消しゴム144
        new PuckStatus( 155.0f, 0.25f,    35.0f,    1,    145, 90.0f    ,true, 0),//消しゴム145
        new PuckStatus( 150.0f, 0.17f,    40.0f,    1,    146, 90.0f    ,true, 0),//消しゴム146
        new PuckStatus( 150.0f, 0.2f,    35.0f,    1,    147, 90.0f     ,true, 0),//消しゴム147
        new PuckStatus( 150.0f, 0.19f,    40.0f,    1,    148, 90.0f    ,true, 0),//消しゴム148
        new PuckStatus( 150.0f, 0.18f,    35.0f,    1,    149, 90.0f    ,true, 0),//消しゴム149
        new PuckStatus( 150.0f, 0.18f,    35.0f,    1,    150, 90.0f     ,true, 0),//消しゴム150
        new PuckStatus( 150.0f, 0.18f,    35.0f,    1,    151, 90.0f     ,true, 0),//消しゴム151
        new PuckStatus( 150.0f, 0.18f,    35.0f,    1,    152, 90.0f     ,true, 0),//消しゴム152
        new PuckStatus( 150.0f, 0.18f,    35.0f,    1,    153, 90.0f     ,true, 0),//消しゴム153
        new PuckStatus( 150.0f, 0.18f,    35.0f,    1,    154, 90.0f     ,true, 0),//消しゴム154
        new PuckStatus( 150.0f, 0.18f,    35.0f,    1,    155, 90.0f     ,true, 0),//消しゴム155
        new PuckStatus( 148.0f, 0.2f,    30.0f,    1,    156, 90.0f    ,true, 0),//消しゴム156
        new PuckStatus( 148.0f, 0.18f,    35.0f,    1,    157, 90.0f     ,true, 0),//消しゴム157
        new PuckStatus( 150.0f, 0.18f,    35.0f,    1,    158, 90.0f     ,true, 0),//消しゴム158
        new PuckStatus( 150.0f, 0.18f,    35.0f,    1,    159, 90.0f     ,true, 0),//消しゴム159
        new PuckStatus( 150.0f, 0.25f,    35.0f,    1,    160, 90.0f     ,true, 0),//消しゴム160
        new PuckStatus( 150.0f, 0.18f,    35.0f,    1,    161, 90.0f     ,true, 0),//消しゴム161
        new PuckStatus( 150.0f, 0.18f,    35.0f,    1,    162, 90.0f     ,true, 0),//消しゴム162
        new PuckStatus( 150.0f, 0.2f,    50.0f,    1,    163, 90.0f     ,true, 0),//消しゴム163
        new PuckStatus( 150.0f, 0.18f,    35.0f,    1,    164, 90.0f     ,true, 0),//消しゴム164
        new PuckStatus( 150.0f, 0.18f,    35.0f,    1,    165, 90.0f     ,true, 0),//消しゴム165
        new PuckStatus( 150.0f, 0.18f,    35.0f,    1,    166, 90.0f     ,true, 0),//消しゴム166
        new PuckStatus( 150.0f, 0.18f,    35.0f,    1,    167, 90.0f     ,true, 0),//消しゴム167
        new PuckStatus( 150.0f, 0.18f,    35.0f,    1,    168, 90.0f     ,true, 0),//消しゴム168
        new PuckStatus( 150.0f, 0.18f,    35.0f,    1,    169, 90.0f     ,true, 0),//消しゴム169
        new PuckStatus( 150.0f, 0.18f,    35.0f,    1,    170, 90.0f     ,true, 0),//消しゴム170



    };
    /// <summary>
    /// Every eraser number at or above CustomDataManager.ERASER_FIRST_NO resolves to this one
    /// value, whose fifth argument is 0.
    /// </summary>
    static PuckStatus customEraserStatus = new PuckStatus( 132.0f, 0.19f,   32.0f,  1,  0 ,150.0f   ,true, 0);//カスタム消しゴムの初期値
    //自分が選択してる消しゴムのステータスを取得
    public static PuckStatus GetPuckStatus(int _no  = -1) {
        if(_no == -1)
        {
            _no = GetUsePuckNo();
        }
        // Numbers below the first custom number index the table, and anything else gets the custom
        // preset. For example, 5 returns row 5, and a number equal to ERASER_FIRST_NO returns
        // customEraserStatus.
        if(_no< CustomDataManager.ERASER_FIRST_NO)
        {
            // The table has 171 rows. Each row's fifth argument equals its index, 0 to 170, so the
            // trailing comments on rows 128–130 do not match their indices. Row 130 repeats row
            // 17's values apart from that number. A negative number other than -1, or one from 171
            // up to below ERASER_FIRST_NO, throws IndexOutOfRangeException here.
            return mPuckStatus [_no];
        }
        else
        {
            return customEraserStatus;
        }
    }
    //自分が選択してる消しゴムの番号取得
    public static int GetUsePuckNo() {
        // Returns 0 when nothing has been saved, so a fresh install selects eraser 0.
        return PlayerPrefs.GetInt (PREF_PACK_TYPE, 0);
    }
    //保存してある選択の消しゴムの番号保存
    public static void SetUsePuckNo(int _no) {
        PlayerPrefs.SetInt (PREF_PACK_TYPE, _no);
        // PlayerPrefs.Save writes the change to disk immediately instead of waiting for the next
        // save.
        PlayerPrefs.Save ();
    }
    //自分の消しゴムのカラー番号取得
    public static int GetUseEraserColor() {
        // Defaults to colour 0 when the key is absent.
        return PlayerPrefs.GetInt (PREF_ERASER_COLOR_TYPE, 0);
    }
    //保存してある選択の自分の消しゴムのカラー番号保存
    public static void SetUseEraserColor(int _type) {
        PlayerPrefs.SetInt (PREF_ERASER_COLOR_TYPE, _type);
        PlayerPrefs.Save ();
    }
    //ネット対戦の消しゴムのカラー番号取得
    public static int GetOnlineUseEraserColor(bool myFlg) {
        // The bool becomes 1 or 0 and is appended to the key. true reads
        // "PREF_ONLINE_ERASER_COLOR_TYPE1" and false reads "...TYPE0", so the two colours are
        // stored independently.
        return PlayerPrefs.GetInt (PREF_ONLINE_ERASER_COLOR_TYPE + System.Convert.ToInt64(myFlg), 0);
    }
    //保存してあるネット対戦の消しゴムのカラー番号保存
    public static void SetOnlineUseEraserColor(int _type, bool myFlg) {
        // Uses the same 0/1 suffix as the getter, so a value saved with true is read back only
        // with true.
        PlayerPrefs.SetInt (PREF_ONLINE_ERASER_COLOR_TYPE + System.Convert.ToInt64(myFlg), _type);
        PlayerPrefs.Save ();
    }
    //指定プレイヤーの消しゴム番号を取得
    public static int GetMultiUseEraserNo(int _playerNo) {
        // A player number outside 0–3 matches no case and returns this 0 without reading prefs.
        int no = 0;
        switch (_playerNo) {
        case 0:
            no = PlayerPrefs.GetInt(ERASER_TYPE_PLAYER1,0);
            break;
        case 1:
            no = PlayerPrefs.GetInt(ERASER_TYPE_PLAYER2,0);
            break;
        case 2:
            no = PlayerPrefs.GetInt(ERASER_TYPE_PLAYER3,0);
            break;
        case 3:
            no = PlayerPrefs.GetInt(ERASER_TYPE_PLAYER4,0);
            break;
        }
        return no;
    }
    /// <summary>
    /// A player number outside 0–3 writes nothing, yet Save below still runs.
    /// </summary>
    public static void SetMultiUseEraserNo(int _playerNo,int _eraserNo) {
        switch (_playerNo) {
        case 0:
            PlayerPrefs.SetInt(ERASER_TYPE_PLAYER1,_eraserNo);
            break;
        case 1:
            PlayerPrefs.SetInt(ERASER_TYPE_PLAYER2,_eraserNo);
            break;
        case 2:
            PlayerPrefs.SetInt(ERASER_TYPE_PLAYER3,_eraserNo);
            break;
        case 3:
            PlayerPrefs.SetInt(ERASER_TYPE_PLAYER4,_eraserNo);
            break;
        }
        PlayerPrefs.Save();
    }
    public static string GetOnlineRivalCustomData()
    {
        // Returns string.Empty when no rival data has been stored.
        return PlayerPrefs.GetString (PREF_RIVAL_CUSTOM_ERASER, string.Empty);
    }
    public static void SetOnlineRivalCustomData(string _data)
    {
        // This is the only setter here with no PlayerPrefs.Save after it, so the string is
        // persisted only when prefs are next saved.
        PlayerPrefs.SetString (PREF_RIVAL_CUSTOM_ERASER,_data);
    }
}
