/*
 * Holds one player's profile values on a Unity component, plus static lookup tables and a title
 * (achievement) unlock system stored in PlayerPrefs. AchiveList is the master table of 214 rows,
 * each a title text and an unlock-condition text, and an achievement's index is its row number;
 * the AchiveTag tables split those same rows into five groups. Unlocks are stored as one
 * PlayerPrefs int per index, and progress counters as one int per ACHIEVE_TYPE. Type-based calls
 * turn a type into a base row through the shared static IndexBase. Each new unlock is also queued
 * in newAchieveList, which can be saved to and reloaded from a comma-separated PlayerPrefs string.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnlineUserData : MonoBehaviour {
	/// <summary>
	/// This public field hides the inherited UnityEngine.Object.name, so code that reaches this
	/// component through the OnlineUserData type reads this string and not the GameObject's name.
	/// </summary>
	public string name="";
	public int differentColor=0;
	public int kindEraser=0;
	public string editEraser="";
	public int gender=0;
	public int age=0;
	public int subject=0;
	public int club=0;
	public int address=0;
	public int win=0;
	public int lose=0;
	public int tactics=0;
	public int achieve1=0;
	public int achieve2=0;
	public int achieveLink=0;



	public static  string[] GenderList = {"男","女"};
	/// <summary>
	/// Holds 11 subject names in the same order as AchiveList rows 172–182, so subject position n
	/// lines up with title row 172+n.
	/// </summary>
	public static string[] SubjectList= {"国語","数学","社会","英語","理科","音楽","美術","体育","技術","家庭","道徳"};
	/// <summary>
	/// The 19 club names; AchiveList rows 183–201 follow this order but skip the art club, whose
	/// title is row 178, and split the manga/anime club into rows 197 and 198, so a club's position
	/// is not a fixed offset from its title row.
	/// </summary>
	public static string[] ClubList = { "野球部","サッカー部","テニス部","卓球部","陸上部","柔道部","水泳部","バレー部","バスケ部","吹奏楽部","美術部","演劇部","書道部","帰宅部","生徒会執行部","漫画アニメ部","情報処理部","軽音部","剣道部"};
	/// <summary>
	/// Holds the same 19 club names as ClubList in a different order, so a position in one array
	/// does not match the same position in the other.
	/// </summary>
	public static string[] ClubListSort = { "野球部","サッカー部","テニス部","卓球部","陸上部","柔道部","剣道部","水泳部","バレー部","バスケ部","吹奏楽部","軽音部","美術部","演劇部","書道部","情報処理部","漫画アニメ部","帰宅部","生徒会執行部"};
	/// <summary>
	/// Holds 48 entries whose order matches AchiveList rows 114–161, so address position n lines up
	/// with title row 114+n (for example, position 12 and row 126).
	/// </summary>
	public static string[] AddressList = {"北海道","青森","岩手","宮城","秋田","山形","福島","茨城","栃木","群馬","埼玉","千葉","東京","神奈川","新潟","富山","石川","福井","山梨","長野","岐阜","静岡","愛知","三重","滋賀","京都","大阪","兵庫","奈良","和歌山","鳥取","島根","岡山","広島","山口","徳島","香川","愛媛","高知","福岡","佐賀","長崎","熊本","大分","宮崎","鹿児島","沖縄","海外"};
	public static string[] TacticsList = {"バランスよく戦おう！","ガンガン攻撃！","回転こそ最強！","逃げるが勝ち！","鉄壁の防御！","障害物を活用！","慎重に対処！"};
	
	/// <summary>
	/// Master title table: column 0 is the title text and column 1 the unlock-condition text, and
	/// the row number is the achievement index used in every ACHIEVE_OPEN key. AchiveList.Length
	/// counts both columns, so 214 rows give Length 428, and the row count is Length/2. Appending
	/// rows keeps existing indices, but inserting or reordering rows changes which saved flag
	/// belongs to which title.
	/// </summary>
	public static string[,] AchiveList= { 
		{ string.Empty+"",			"[最初から選択可]"},//0
		{"初心者"+"",				"[最初から選択可]"},//1
		{"小学生"+"",				"[最初から選択可]"},//2
		{"中学生"+"",				"[最初から選択可]"},//3
		{"高校生"+"",				"[最初から選択可]"},//4
		{"大学生"+"",				"[最初から選択可]"},//5
		{"社会人"+"",				"[最初から選択可]"},//6
		{"無職"+"",					"[最初から選択可]"},//7
		{"青年"+"",					"[最初から選択可]"},//8
		{"中年"+"",					"[最初から選択可]"},//9
		{"老人"+"",					"[最初から選択可]"},//10
		{"少年"+"",					"[最初から選択可]"},//11
		{"少女"+"",						"[最初から選択可]"},//12
		{"男"+"",					"[最初から選択可]"},//13
		{"女"+"",					"[最初から選択可]"},//14
		{"お兄さん"+"",						"[最初から選択可]"},//15
		{"お姉さん"+"",				"[最初から選択可]"},//16
		{"おじさん"+"",						"[最初から選択可]"},//17
		{"おばさん"+"",				"[最初から選択可]"},//18
		{"紳士"+"",						"[最初から選択可]"},//19
		{"淑女"+"",					"[最初から選択可]"},//20
		{"王"+"",						"[最初から選択可]"},//21
		{"姫"+"",					"[最初から選択可]"},//22
		{"ヒーロー"+"",							"[最初から選択可]"},//23
		{"ヒロイン"+"",				"[最初から選択可]"},//24
		{"アイドル"+"",				"[最初から選択可]"},//25
		{"友達"+"",					"[最初から選択可]"},//26
		{"ライバル"+"",				"[最初から選択可]"},//27
		{"精霊"+"",					"[最初から選択可]"},//28
		
		{"かけだし"+"",				"[消しゴムを10種類開放]"},//29//29
		{"ガキ大将"+"",				"[消しゴムを30種類開放]"},//30//30
		{"コレクター"+"",			"[消しゴムを50種類開放]"},//31//31
		{"マニア"+"",				"[消しゴムを70種類開放]"},//32//32
		{"博士"+"",						"[消しゴムを100種類開放]"},//33//33
		
		{"挑戦者"+"",					"[チャレンジを10ステージクリア]"},//34//34
		{"天才"+"",						"[チャレンジを30ステージクリア]"},//35//35
		{"達人"+"",						"[チャレンジを50ステージクリア]"},//36//36
		{"職人"+"",						"[チャレンジを70ステージクリア]"},//37//37
		{"覇者"+"",					"[チャレンジを100ステージクリア]"},//38//38
		
		{"見習い"+"",				"[ネット対戦を10回行う]"},//39//39
		{"戦士"+"",						"[ネット対戦を50回行う]"},//40//40
		{"隊長"+"",						"[ネット対戦を100回行う]"},//41//41
		{"将軍"+"",					"[ネット対戦を200回行う]"},//42//42
		{"勇者"+"",						"[ネット対戦を500回行う]"},//43//43
		{"英雄"+"",						"[ネット対戦を1000回行う]"},//44//44
		{"伝説"+"",						"[ネット対戦を3000回行う]"},//45//45
		{"神"+"",						"[ネット対戦を5000回行う]"},//46//46
		{"最高神"+"",					"[ネット対戦を10000回行う]"},//47//47
		
		{"策士"+"",					"[ネット対戦でオブジェクトを100個落とす]"},//48//48
		
		{"マイスター"+"",			"[ネット対戦でノーマルの 組み合わせ消しゴムで20勝]"},//49//49
		{"メカニック"+"",			"[ネット対戦でロボ消しゴムで20勝]"},//50//50
		{"板前"+"",					"[ネット対戦でスペシャルの 寿司消しゴムで20勝]"},//51//51
		{"パティシエ"+"",			"[ネット対戦でスペシャルの ケーキ消しゴムで20勝]"},//52//52
		{"レーサー"+"",				"[ネット対戦で車消しゴムで20勝]"},//53//53
		{"パイロット"+"",			"[ネット対戦で飛行機消しゴムで20勝]"},//54//54
		
		{"普通"+"",						"[最初から選択可]"},//55
		{"修行中"+"",					"[最初から選択可]"},//56
		{"自称"+"",					"[最初から選択可]"},//57
		{"化身"+"",						"[最初から選択可]"},//58
		{"奇跡"+"",						"[最初から選択可]"},//59
		{"魔法"+"",					"[最初から選択可]"},//60
		{"永遠"+"",						"[最初から選択可]"},//61
		
		{"ハンター"+"",					"[一人用で10エリア到達]"},//62 
		{"スレイヤー"+"",				"[一人用で30エリア到達]"},//63 
		{"マスター"+"",				"[一人用で60エリア到達]"},//64
		{"キラー"+"",					"[一人用で100エリア到達]"},//65
		{"カオス"+"",					"[一人用で300エリア到達]"},//66
		
		{"スペシャル"+"",					"[スペシャル消しゴムを10種類開放]"},//67 
		{"ナイス"+"",				"[スペシャル消しゴムを20種類開放]"},//68 
		{"ロマン"+"",					"[スペシャル消しゴムを30種類開放]"},//69
		{"デラックス"+"",					"[デラックス消しゴムを10種類開放]"},//70
		{"エレガント"+"",					"[デラックス消しゴムを20種類開放]"},//71
		{"VIP"+"",						"[デラックス消しゴムを30種類開放]"},//72
		
		
		{"努力"+"",						"[ネット対戦で10勝]"},//73
		{"常連"+"",						"[ネット対戦で30勝]"},//74
		{"手練れ"+"",					"[ネット対戦で60勝]"},//75
		{"百戦錬磨"+"",				"[ネット対戦で100勝]"},//76
		{"豪傑"+"",						"[ネット対戦で300勝]"},//77
		{"最強"+"",					"[ネット対戦で600勝]"},//78
		{"ラッキー"+"",					"[ネット対戦で777勝]"},//79
		{"一騎当千"+"",					"[ネット対戦で1000勝]"},//80
		{"無敵"+"",					"[ネット対戦で3000勝]"},//81
		{"天下無双"+"",					"[ネット対戦で5000勝]"},//82
		{"古今万勝"+"",					"[ネット対戦で10000勝]"},//83
		

		{"逆境"+"",						"[ネット対戦で10敗]"},//84
		{"不屈"+"",						"[ネット対戦で30敗]"},//85
		{"闇"+"",						"[ネット対戦で60敗]"},//86
		{"修羅"+"",					"[ネット対戦で100敗]"},//87
		{"不死"+"",						"[ネット対戦で300敗]"},//88
		{"ゾンビ"+"",					"[ネット対戦で600敗]"},//89
		{"死神"+"",					"[ネット対戦で1000敗]"},//90
		
		{"ホームラン"+"",					"[お楽しみでホームランを出す]"},//91
		
		{"逃げ腰"+"",					"[ネット対戦で1戦で30回弾く]"},//92
		{"先手必勝"+"",					"[ネット対戦で最初の1発で相手を落とす]"},//93
		{"虫取り"+"",					"[ネット対戦で虫系消しゴムで20勝]"},//94

		{"強い"+"",						"[最初から選択可]"},//95
		{"弱い"+"",						"[最初から選択可]"},//96
		{"やさしい"+"",					"[最初から選択可]"},//97
		{"怖い"+"",						"[最初から選択可]"},//98
		{"かっこいい"+"",					"[最初から選択可]"},//99
		{"可愛い"+"",						"[最初から選択可]"},//100
		{"良い"+"",						"[最初から選択可]"},//101
		{"悪い"+"",						"[最初から選択可]"},//102
		{"速い"+"",						"[最初から選択可]"},//103
		{"遅い"+"",						"[最初から選択可]"},//104
		{"明るい"+"",						"[最初から選択可]"},//105
		{"暗い"+"",						"[最初から選択可]"},//106
		{"好き"+"",					"[最初から選択可]"},//107
		{"楽しい"+"",						"[最初から選択可]"},//108
		{"すごい"+"",					"[最初から選択可]"},//109
		{"めずらしい"+"",						"[最初から選択可]"},//110
		{"危ない"+"",					"[最初から選択可]"},//111
		{"怪しい"+"",						"[最初から選択可]"},//112
		{"恐ろしい"+"",						"[最初から選択可]"},//113

		{"北海道"+"",					"[北海道を選択]"},//114
		{"青森"+"",						"[青森を選択]"},//115
		{"岩手"+"",						"[岩手を選択]"},//116
		{"宮城"+"",					"[宮城を選択]"},//117
		{"秋田"+"",					"[秋田を選択]"},//118
		{"山形"+"",						"[山形を選択]"},//119
		{"福島"+"",						"[福島を選択]"},//120
		{"茨城"+"",						"[茨城を選択]"},//121
		{"栃木"+"",						"[栃木を選択]"},//122
		{"群馬"+"",					"[群馬を選択]"},//123
		{"埼玉"+"",						"[埼玉を選択]"},//124
		{"千葉"+"",						"[千葉を選択]"},//125
		{"東京"+"",					"[東京を選択]"},//126
		{"神奈川"+"",					"[神奈川を選択]"},//127
		{"新潟"+"",					"[新潟を選択]"},//128
		{"富山"+"",						"[富山を選択]"},//129
		{"石川"+"",					"[石川を選択]"},//130
		{"福井"+"",						"[福井を選択]"},//131
		{"山梨"+"",						"[山梨を選択]"},//132
		{"長野"+"",						"[長野を選択]"},//133
		{"岐阜"+"",						"[岐阜を選択]"},//134
		{"静岡"+"",						"[静岡を選択]"},//135
		{"愛知"+"",					"[愛知を選択]"},//136
		{"三重"+"",						"[三重を選択]"},//137
		{"滋賀"+"",						"[滋賀を選択]"},//138
		{"京都"+"",					"[京都を選択]"},//139
		{"大阪"+"",					"[大阪を選択]"},//140
		{"兵庫"+"",						"[兵庫を選択]"},//141
		{"奈良"+"",						"[奈良を選択]"},//142
		{"和歌山"+"",					"[和歌山を選択]"},//143
		{"鳥取"+"",						"[鳥取を選択]"},//144
		{"島根"+"",						"[島根を選択]"},//145
		{"岡山"+"",					"[岡山を選択]"},//146
		{"広島"+"",					"[広島を選択]"},//147
		{"山口"+"",						"[山口を選択]"},//148
		{"徳島"+"",						"[徳島を選択]"},//149
		{"香川"+"",						"[香川を選択]"},//150
		{"愛媛"+"",						"[愛媛を選択]"},//151
		{"高知"+"",					"[高知を選択]"},//152
		{"福岡"+"",						"[福岡を選択]"},//153
		{"佐賀"+"",						"[佐賀を選択]"},//154
		{"長崎"+"",						"[長崎を選択]"},//155
		{"熊本"+"",						"[熊本を選択]"},//156
		{"大分"+"",					"[大分を選択]"},//157
		{"宮崎"+"",						"[宮崎を選択]"},//158
		{"鹿児島"+"",					"[鹿児島を選択]"},//159
		{"沖縄"+"",						"[沖縄を選択]"},//160
		{"海外"+"",						"[海外を選択]"},//161
		{"日本"+"",						"[最初から選択可]"},//162
		{"世界"+"",						"[最初から選択可]"},//163
		{"魔界"+"",						"[最初から選択可]"},//164
		{"異世界"+"",					"[最初から選択可]"},//165
		{"地上"+"",						"[最初から選択可]"},//166
		{"海"+"",						"[最初から選択可]"},//167
		{"空"+"",						"[最初から選択可]"},//168
		{"山"+"",						"[最初から選択可]"},//169
		{"森"+"",						"[最初から選択可]"},//170
		{"町"+"",						"[最初から選択可]"},//171

		{"国語"+"",						"[国語を選択]"},//172
		{"数学"+"",						"[数学を選択]"},//173
		{"社会"+"",					"[社会を選択]"},//174
		{"英語"+"",						"[英語を選択]"},//175
		{"理科"+"",						"[理科を選択]"},//176
		{"音楽"+"",						"[音楽を選択]"},//177
		{"美術"+"",						"[美術を選択または、美術部に所属]"},//178 美術
		{"体育"+"",						"[体育を選択]"},//179
		{"技術"+"",					"[技術を選択]"},//180
		{"家庭"+"",					"[家庭を選択]"},//181
		{"道徳"+"",					"[道徳を選択]"},//182

		{"野球"+"",						"[野球部に所属]"},//183
		{"サッカー"+"",					"[サッカー部に所属]"},//184
		{"テニス"+"",					"[テニス部に所属]"},//185
		{"卓球"+"",						"[卓球部に所属]"},//186
		{"陸上"+"",						"[陸上部に所属]"},//187
		{"柔道"+"",						"[柔道部に所属]"},//188
		{"水泳"+"",						"[水泳部に所属]"},//189
		{"バレー"+"",					"[バレー部に所属]"},//190
		{"バスケ"+"",					"[バスケ部に所属]"},//191
		{"吹奏楽"+"",					"[吹奏楽部に所属]"},//192
		{"演劇"+"",					"[演劇部に所属]"},//193
		{"書道"+"",						"[書道部に所属]"},//194
		{"帰宅"+"",						"[帰宅部に所属]"},//195
		{"生徒会"+"",					"[生徒会執行部に所属]"},//196
		{"漫画"+"",					"[漫画アニメ部に所属]"},//197
		{"アニメ"+"",						"[漫画アニメ部に所属]"},//198
		{"情報"+"",						"[情報処理部に所属]"},//199
		{"軽音"+"",						"[軽音部に所属]"},//200
		{"剣道"+"",						"[剣道部に所属]"},//201

		
		{"正月"+"",					"[1月のスペシャル消しゴムをそろえる]"},//202 //行事
		{"チョコ"+"",				"[2月のスペシャル消しゴムをそろえる]"},//203 //行事
		{"さくら"+"",				"[3月のスペシャル消しゴムをそろえる]"},//204 //行事
		{"学校"+"",						"[4月のスペシャル消しゴムをそろえる]"},//205 //行事
		{"こども"+"",					"[5月のスペシャル消しゴムをそろえる]"},//206 //行事
		{"雨"+"",						"[6月のスペシャル消しゴムをそろえる]"},//207 //行事
		{"星空"+"",						"[7月のスペシャル消しゴムをそろえる]"},//208 //行事
		{"夏休み"+"",					"[8月のスペシャル消しゴムをそろえる]"},//209 //行事
		{"月"+"",						"[9月のスペシャル消しゴムをそろえる]"},//210 //行事
		{"スポーツ"+"",				"[10月のスペシャル消しゴムをそろえる]"},//211 //行事
		{"食欲"+"",					"[11月のスペシャル消しゴムをそろえる]"},//212 //行事
		{"サンタ"+"",					"[12月のスペシャル消しゴムをそろえる]"},//213 //行事
	};
	
	/// <summary>
	/// Rows 0–54 of AchiveList in the same order, so row i here is achievement index i.
	/// </summary>
	public static string[,] AchiveTag0= {
		{ string.Empty,			"[最初から選択可]"},//0
		{"初心者",				"[最初から選択可]"},//1
		{"小学生",				"[最初から選択可]"},//2
		{"中学生",				"[最初から選択可]"},//3
		{"高校生",				"[最初から選択可]"},//4
		{"大学生",				"[最初から選択可]"},//5
		{"社会人",				"[最初から選択可]"},//6
		{"無職",					"[最初から選択可]"},//7
		{"青年",					"[最初から選択可]"},//8
		{"中年",					"[最初から選択可]"},//9
		{"老人",					"[最初から選択可]"},//10
		{"少年",					"[最初から選択可]"},//11
		{"少女",						"[最初から選択可]"},//12
		{"男",					"[最初から選択可]"},//13
		{"女",					"[最初から選択可]"},//14
		{"お兄さん",						"[最初から選択可]"},//15
		{"お姉さん",				"[最初から選択可]"},//16
		{"おじさん",						"[最初から選択可]"},//17
		{"おばさん",				"[最初から選択可]"},//18
		{"紳士",						"[最初から選択可]"},//19
		{"淑女",					"[最初から選択可]"},//20
		{"王",						"[最初から選択可]"},//21
		{"姫",					"[最初から選択可]"},//22
		{"ヒーロー",							"[最初から選択可]"},//23
		{"ヒロイン",				"[最初から選択可]"},//24
		{"アイドル",				"[最初から選択可]"},//25
		{"友達",					"[最初から選択可]"},//26
		{"ライバル",				"[最初から選択可]"},//27
		{"精霊",					"[最初から選択可]"},//28
		
		{"かけだし",				"[消しゴムを10種類開放]"},//29//29
		{"ガキ大将",				"[消しゴムを30種類開放]"},//30//30
		{"コレクター",			"[消しゴムを50種類開放]"},//31//31
		{"マニア",				"[消しゴムを70種類開放]"},//32//32
		{"博士",						"[消しゴムを100種類開放]"},//33//33
		
		{"挑戦者",					"[チャレンジを10ステージクリア]"},//34//34
		{"天才",						"[チャレンジを30ステージクリア]"},//35//35
		{"達人",						"[チャレンジを50ステージクリア]"},//36//36
		{"職人",						"[チャレンジを70ステージクリア]"},//37//37
		{"覇者",					"[チャレンジを100ステージクリア]"},//38//38
		
		{"見習い",				"[ネット対戦を10回行う]"},//39//39
		{"戦士",						"[ネット対戦を50回行う]"},//40//40
		{"隊長",						"[ネット対戦を100回行う]"},//41//41
		{"将軍",					"[ネット対戦を200回行う]"},//42//42
		{"勇者",						"[ネット対戦を500回行う]"},//43//43
		{"英雄",						"[ネット対戦を1000回行う]"},//44//44
		{"伝説",						"[ネット対戦を3000回行う]"},//45//45
		{"神",						"[ネット対戦を5000回行う]"},//46//46
		{"最高神",					"[ネット対戦を10000回行う]"},//47//47
		
		{"策士",					"[ネット対戦でオブジェクトを100個落とす]"},//48//48
		
		{"マイスター",			"[ネット対戦でノーマルの 組み合わせ消しゴムで20勝]"},//49//49
		{"メカニック",			"[ネット対戦でロボ消しゴムで20勝]"},//50//50
		{"板前",					"[ネット対戦でスペシャルの 寿司消しゴムで20勝]"},//51//51
		{"パティシエ",			"[ネット対戦でスペシャルの ケーキ消しゴムで20勝]"},//52//52
		{"レーサー",				"[ネット対戦で車消しゴムで20勝]"},//53//53
		{"パイロット",			"[ネット対戦で飛行機消しゴムで20勝]"},//54//54
	};
	/// <summary>
	/// Copies AchiveList rows 55–94, so row i here is achievement index 55+i (for example, row 18
	/// is index 73, the first win-count title).
	/// </summary>
	public static string[,] AchiveTag1= {
		{"普通",						"[最初から選択可]"},//55
		{"修行中",					"[最初から選択可]"},//56
		{"自称",					"[最初から選択可]"},//57
		{"化身",						"[最初から選択可]"},//58
		{"奇跡",						"[最初から選択可]"},//59
		{"魔法",					"[最初から選択可]"},//60
		{"永遠",						"[最初から選択可]"},//61
		
		{"ハンター",					"[一人用で10エリア到達]"},//62 
		{"スレイヤー",				"[一人用で30エリア到達]"},//63 
		{"マスター",				"[一人用で60エリア到達]"},//64
		{"キラー",					"[一人用で100エリア到達]"},//65
		{"カオス",					"[一人用で300エリア到達]"},//66
		
		{"スペシャル",					"[スペシャル消しゴムを10種類開放]"},//67 
		{"ナイス",				"[スペシャル消しゴムを20種類開放]"},//68 
		{"ロマン",					"[スペシャル消しゴムを30種類開放]"},//69
		{"デラックス",					"[デラックス消しゴムを10種類開放]"},//70
		{"エレガント",					"[デラックス消しゴムを20種類開放]"},//71
		{"VIP",						"[デラックス消しゴムを30種類開放]"},//72
		
		
		{"努力",						"[ネット対戦で10勝]"},//73
		{"常連",						"[ネット対戦で30勝]"},//74
		{"手練れ",					"[ネット対戦で60勝]"},//75
		{"百戦錬磨",				"[ネット対戦で100勝]"},//76
		{"豪傑",						"[ネット対戦で300勝]"},//77
		{"最強",					"[ネット対戦で600勝]"},//78
		{"ラッキー",					"[ネット対戦で777勝]"},//79
		{"一騎当千",					"[ネット対戦で1000勝]"},//80
		{"無敵",					"[ネット対戦で3000勝]"},//81
		{"天下無双",					"[ネット対戦で5000勝]"},//82
		{"古今万勝",					"[ネット対戦で10000勝]"},//83
		

		{"逆境",						"[ネット対戦で10敗]"},//84
		{"不屈",						"[ネット対戦で30敗]"},//85
		{"闇",						"[ネット対戦で60敗]"},//86
		{"修羅",					"[ネット対戦で100敗]"},//87
		{"不死",						"[ネット対戦で300敗]"},//88
		{"ゾンビ",					"[ネット対戦で600敗]"},//89
		{"死神",					"[ネット対戦で1000敗]"},//90
		
		{"ホームラン",					"[お楽しみでホームランを出す]"},//91
		
		{"逃げ腰",					"[ネット対戦で1戦で30回弾く]"},//92
		{"先手必勝",					"[ネット対戦で最初の1発で相手を落とす]"},//93
		{"虫取り",					"[ネット対戦で虫系消しゴムで20勝]"},//94
	};
	/// <summary>
	/// Copies AchiveList rows 95–113, so row i here is achievement index 95+i.
	/// </summary>
	public static string[,] AchiveTag2= {
		{"強い",						"[最初から選択可]"},//95
		{"弱い",						"[最初から選択可]"},//96
		{"やさしい",					"[最初から選択可]"},//97
		{"怖い",						"[最初から選択可]"},//98
		{"かっこいい",					"[最初から選択可]"},//99
		{"可愛い",						"[最初から選択可]"},//100
		{"良い",						"[最初から選択可]"},//101
		{"悪い",						"[最初から選択可]"},//102
		{"速い",						"[最初から選択可]"},//103
		{"遅い",						"[最初から選択可]"},//104
		{"明るい",						"[最初から選択可]"},//105
		{"暗い",						"[最初から選択可]"},//106
		{"好き",					"[最初から選択可]"},//107
		{"楽しい",						"[最初から選択可]"},//108
		{"すごい",					"[最初から選択可]"},//109
		{"めずらしい",						"[最初から選択可]"},//110
		{"危ない",					"[最初から選択可]"},//111
		{"怪しい",						"[最初から選択可]"},//112
		{"恐ろしい",						"[最初から選択可]"},//113
	};
	/// <summary>
	/// Lists rows 162–171 first and then rows 114–161, so the offset is not constant: rows 0–9 map
	/// to index 162+i and rows 10–57 map to index 104+i (for example, row 10 is index 114).
	/// Together with the other four tag tables, this one covers each of indices 0–213 exactly once.
	/// </summary>
	public static string[,] AchiveTag3= {
		{"日本",						"[最初から選択可]"},//162
		{"世界",						"[最初から選択可]"},//163
		{"魔界",						"[最初から選択可]"},//164
		{"異世界",					"[最初から選択可]"},//165
		{"地上",						"[最初から選択可]"},//166
		{"海",						"[最初から選択可]"},//167
		{"空",						"[最初から選択可]"},//168
		{"山",						"[最初から選択可]"},//169
		{"森",						"[最初から選択可]"},//170
		{"町",						"[最初から選択可]"},//171

		{"北海道",					"[北海道を選択]"},//114
		{"青森",						"[青森を選択]"},//115
		{"岩手",						"[岩手を選択]"},//116
		{"宮城",					"[宮城を選択]"},//117
		{"秋田",					"[秋田を選択]"},//118
		{"山形",						"[山形を選択]"},//119
		{"福島",						"[福島を選択]"},//120
		{"茨城",						"[茨城を選択]"},//121
		{"栃木",						"[栃木を選択]"},//122
		{"群馬",					"[群馬を選択]"},//123
		{"埼玉",						"[埼玉を選択]"},//124
		{"千葉",						"[千葉を選択]"},//125
		{"東京",					"[東京を選択]"},//126
		{"神奈川",					"[神奈川を選択]"},//127
		{"新潟",					"[新潟を選択]"},//128
		{"富山",						"[富山を選択]"},//129
		{"石川",					"[石川を選択]"},//130
		{"福井",						"[福井を選択]"},//131
		{"山梨",						"[山梨を選択]"},//132
		{"長野",						"[長野を選択]"},//133
		{"岐阜",						"[岐阜を選択]"},//134
		{"静岡",						"[静岡を選択]"},//135
		{"愛知",					"[愛知を選択]"},//136
		{"三重",						"[三重を選択]"},//137
		{"滋賀",						"[滋賀を選択]"},//138
		{"京都",					"[京都を選択]"},//139
		{"大阪",					"[大阪を選択]"},//140
		{"兵庫",						"[兵庫を選択]"},//141
		{"奈良",						"[奈良を選択]"},//142
		{"和歌山",					"[和歌山を選択]"},//143
		{"鳥取",						"[鳥取を選択]"},//144
		{"島根",						"[島根を選択]"},//145
		{"岡山",					"[岡山を選択]"},//146
		{"広島",					"[広島を選択]"},//147
		{"山口",						"[山口を選択]"},//148
		{"徳島",						"[徳島を選択]"},//149
		{"香川",						"[香川を選択]"},//150
		{"愛媛",						"[愛媛を選択]"},//151
		{"高知",					"[高知を選択]"},//152
		{"福岡",						"[福岡を選択]"},//153
		{"佐賀",						"[佐賀を選択]"},//154
		{"長崎",						"[長崎を選択]"},//155
		{"熊本",						"[熊本を選択]"},//156
		{"大分",					"[大分を選択]"},//157
		{"宮崎",						"[宮崎を選択]"},//158
		{"鹿児島",					"[鹿児島を選択]"},//159
		{"沖縄",						"[沖縄を選択]"},//160
		{"海外",						"[海外を選択]"},//161
	};
	/// <summary>
	/// Copies AchiveList rows 172–213, so row i here is achievement index 172+i.
	/// </summary>
	public static string[,] AchiveTag4= {
		{"国語",						"[国語を選択]"},//172
		{"数学",						"[数学を選択]"},//173
		{"社会",					"[社会を選択]"},//174
		{"英語",						"[英語を選択]"},//175
		{"理科",						"[理科を選択]"},//176
		{"音楽",						"[音楽を選択]"},//177
		{"美術",						"[美術を選択または、美術部に所属]"},//178 美術
		{"体育",						"[体育を選択]"},//179
		{"技術",					"[技術を選択]"},//180
		{"家庭",					"[家庭を選択]"},//181
		{"道徳",					"[道徳を選択]"},//182

		{"野球",						"[野球部に所属]"},//183
		{"サッカー",					"[サッカー部に所属]"},//184
		{"テニス",					"[テニス部に所属]"},//185
		{"卓球",						"[卓球部に所属]"},//186
		{"陸上",						"[陸上部に所属]"},//187
		{"柔道",						"[柔道部に所属]"},//188
		{"水泳",						"[水泳部に所属]"},//189
		{"バレー",					"[バレー部に所属]"},//190
		{"バスケ",					"[バスケ部に所属]"},//191
		{"吹奏楽",					"[吹奏楽部に所属]"},//192
		{"演劇",					"[演劇部に所属]"},//193
		{"書道",						"[書道部に所属]"},//194
		{"帰宅",						"[帰宅部に所属]"},//195
		{"生徒会",					"[生徒会執行部に所属]"},//196
		{"漫画",					"[漫画アニメ部に所属]"},//197
		{"アニメ",						"[漫画アニメ部に所属]"},//198
		{"情報",						"[情報処理部に所属]"},//199
		{"軽音",						"[軽音部に所属]"},//200
		{"剣道",						"[剣道部に所属]"},//201
		
		{"正月",					"[1月のスペシャル消しゴムをそろえる]"},//202 //行事
		{"チョコ",				"[2月のスペシャル消しゴムをそろえる]"},//203 //行事
		{"さくら",				"[3月のスペシャル消しゴムをそろえる]"},//204 //行事
		{"学校",						"[4月のスペシャル消しゴムをそろえる]"},//205 //行事
		{"こども",					"[5月のスペシャル消しゴムをそろえる]"},//206 //行事
		{"雨",						"[6月のスペシャル消しゴムをそろえる]"},//207 //行事
		{"星空",						"[7月のスペシャル消しゴムをそろえる]"},//208 //行事
		{"夏休み",					"[8月のスペシャル消しゴムをそろえる]"},//209 //行事
		{"月",						"[9月のスペシャル消しゴムをそろえる]"},//210 //行事
		{"スポーツ",				"[10月のスペシャル消しゴムをそろえる]"},//211 //行事
		{"食欲",					"[11月のスペシャル消しゴムをそろえる]"},//212 //行事
		{"サンタ",					"[12月のスペシャル消しゴムをそろえる]"},//213 //行事
	};


	/// <summary>
	/// Holds 16 connector strings; how the achieve1, achieveLink and achieve2 fields combine with
	/// this array and the title tables is not decided here.
	/// </summary>
	public static string[] AchiveLinkList = {
		string.Empty,
		"か",
		"が",
		"で",
		"と",
		"な",
		"に",
		"の",
		"は",
		"も",
		"や",
		"を",
		"から",
		"ほど",
		"より",
		"&"
	};
		
	/// <summary>
	/// Each value's integer ordinal is part of the ACHIEVE_INT counter key, so inserting or
	/// reordering members makes existing counters load under a different type. CheckIndexBase maps
	/// all 20 members to a base row.
	/// </summary>
	public enum ACHIEVE_TYPE{
		OPEN_ERASER,
		OPEN_SPECIAL_ERASER,
		OPEN_DELUXE_ERASER,
		CLEAR_CHALLENGE,
		ONLINE_BATTLE_NUM,
		ONLINE_BATTLE_WIN,
		ONLINE_BATTLE_LOSE,
		CLEAR_SINGLE_AREA,
		DROP_OBJECT,
		WIN_SUSHI,
		WIN_CAKE,
		WIN_NORMAL_COMBO_ERASER,
		WIN_ROBO,
		WIN_CAR,
		WIN_AIRPLANE,
		WIN_INSECT,
		SNAP_NUM,
		FIRST_ATTACK_NUM,
		HORMRUN,
		OPEN_SEASON_ERASER,
	}
	
	/// <summary>
	/// Indices unlocked since the queue was last cleared, kept only in memory until SaveNewAchieve
	/// writes them.
	/// </summary>
	public static List<int> newAchieveList = new List<int>();

	/// <summary>
	/// Prefix of the per-index unlock flag key: index 36 is stored as "ACHIEVE_OPEN36" with value 1
	/// for open and 0 or absent for closed.
	/// </summary>
	static string ACHIEVE_OPEN = "ACHIEVE_OPEN";
	/// <summary>
	/// Prefix of the per-type progress counter key, followed by the enum ordinal: ONLINE_BATTLE_WIN
	/// (ordinal 5) is stored as "ACHIEVE_INT5".
	/// </summary>
	static string ACHIEVE_INT = "ACHIEVE_INT";
	/// <summary>
	/// Shared scratch value written by CheckIndexBase and read immediately afterwards by the
	/// caller, so the two steps must stay together with no other CheckIndexBase call between them.
	/// </summary>
	static int IndexBase = 0;

	/// <summary>
	/// Sets IndexBase to the AchiveList row where the type's title group starts. Grouped types such
	/// as OPEN_ERASER (29) count upward from that row, while single-title types such as HORMRUN
	/// (91) point straight at their one row. A value outside the switch leaves IndexBase unchanged
	/// from the previous call.
	/// </summary>
	static void CheckIndexBase(ACHIEVE_TYPE type){
		switch (type) {
		case ACHIEVE_TYPE.OPEN_ERASER: IndexBase = 29; break;
		case ACHIEVE_TYPE.OPEN_SPECIAL_ERASER: IndexBase = 67; break;
		case ACHIEVE_TYPE.OPEN_DELUXE_ERASER: IndexBase = 70; break;
		case ACHIEVE_TYPE.CLEAR_CHALLENGE: IndexBase = 34; break;
		case ACHIEVE_TYPE.ONLINE_BATTLE_NUM: IndexBase = 39; break;
		case ACHIEVE_TYPE.ONLINE_BATTLE_WIN: IndexBase = 73; break;
		case ACHIEVE_TYPE.ONLINE_BATTLE_LOSE: IndexBase = 84; break;
		case ACHIEVE_TYPE.CLEAR_SINGLE_AREA: IndexBase = 62; break;
		case ACHIEVE_TYPE.DROP_OBJECT: IndexBase = 48; break;
		case ACHIEVE_TYPE.WIN_SUSHI: IndexBase = 51; break;
		case ACHIEVE_TYPE.WIN_CAKE: IndexBase = 52; break;
		case ACHIEVE_TYPE.WIN_NORMAL_COMBO_ERASER: IndexBase = 49; break;
		case ACHIEVE_TYPE.WIN_ROBO: IndexBase = 50; break;
		case ACHIEVE_TYPE.WIN_CAR: IndexBase = 53; break;
		case ACHIEVE_TYPE.WIN_AIRPLANE: IndexBase = 54; break;
		case ACHIEVE_TYPE.WIN_INSECT: IndexBase = 94; break;
		case ACHIEVE_TYPE.SNAP_NUM: IndexBase = 92; break;
		case ACHIEVE_TYPE.FIRST_ATTACK_NUM: IndexBase = 93; break;
		case ACHIEVE_TYPE.HORMRUN: IndexBase = 91; break;
		case ACHIEVE_TYPE.OPEN_SEASON_ERASER: IndexBase = 202; break;
		}
	}

	/**************************** New Achieveフラグの管理 *********************/
	//新しく開放された実績があるかチェック
	public static bool CheckNewAchieve(){
		// True when at least one unlock is queued; persisted entries only count after
		// LoadNewAchieve has filled the list.
		bool rslt = false;
		if(newAchieveList.Count>0){
			rslt=true;
		}
		return rslt;
	}

	//Newの保存
	public static void SaveNewAchieve(){
		// Serializes the queue as comma-separated decimals: [30, 74] becomes "30,74", and an empty
		// list becomes the empty string, which LoadNewAchieve treats as no entries.
		int[] num= newAchieveList.ToArray();
		string[] strs= new string[num.Length];
		for(int i=0;i<num.Length;i++){
			strs[i]=num[i]+"";
		}
		string data= string.Join(",", strs);
		PlayerPrefs.SetString("NEW_ACHIEVE_FLG",data);
	}
	//Newの読み込み
	public static void LoadNewAchieve(){
		// An absent key and a cleared key both give the empty string, so both produce a fresh
		// empty list instead of a one-element Split result.
		string data = PlayerPrefs.GetString("NEW_ACHIEVE_FLG",string.Empty);
		if (data== string.Empty) {
			newAchieveList= new List<int>();
			return;
		}
		// int.Parse throws on any piece that is not an integer, so the stored string must only
		// ever come from SaveNewAchieve.
		string[] strs= data.Split(',');
		int[] num= new int[strs.Length];
		for(int i=0;i<num.Length;i++){
			num[i]=int.Parse( strs[i]);
		}
		newAchieveList= new List<int>(num);
	}
	//Newの破棄
	public static void DeleteNewAchieve(){
		// Clears the in-memory queue and overwrites the stored copy, so a later LoadNewAchieve
		// also returns an empty list.
		newAchieveList= new List<int>();
		PlayerPrefs.SetString("NEW_ACHIEVE_FLG",string.Empty);
	}

	/**************************** 実績の管理 *********************/
	//初期化時に実績の状態を開放にする。
	public static void DefaultOpenAchieve()
	{
		// Index 0 is the first flag the loops below set, so its being open marks that defaults
		// were already applied and makes repeat calls do nothing.
		if (OnlineUserData.CheckOpenAchieve (0)) {
			return;		//初回起動後は終了
		}

		// The four ranges (29 + 7 + 19 + 10 = 65 rows) are the rows whose condition text says they
		// are selectable from the start. They are opened with defaultFlg true, so none of them
		// enter the new-unlock queue.
		for(int i=0;i<=28;i++){
			OpenAchieve(i,true);
		}
		for(int i=55;i<=61;i++){
			OpenAchieve(i,true);
		}
		for(int i=95;i<=113;i++){
			OpenAchieve(i,true);
		}
		for(int i=162;i<=171;i++){
			OpenAchieve(i,true);
		}
	}
	//全ての達成状況開放(デバグ用)
	public static void AllOpenAchieve(){
		// Steps through every row index, 0 to 213, using the row count from Length/2. Indices not
		// yet open are added to newAchieveList, and indices already open are left out.
		for(int i=0;i<AchiveList.Length/2;i++){
			OpenAchieve(i);
		}
	}
	
	//指定の実績を開放
	public static void OpenAchieve(int index,bool defaultFlg=false){
		// The unlock and the queue entry happen only on a 0-to-1 change, so repeated calls for one
		// index add it to the queue only once. This method does not call PlayerPrefs.Save, so the
		// flag reaches disk at the next Save, such as the one in SetAchieveInt.
		if(PlayerPrefs.GetInt(ACHIEVE_OPEN+index,0)==0){
			PlayerPrefs.SetInt(ACHIEVE_OPEN+index,1);
			// Default unlocks are marked open without being announced as new.
			if(defaultFlg==false){
				newAchieveList.Add(index);
			}
		}
	}
	
	//指定の実績が開放状態かどうかチェック
	public static bool CheckOpenAchieve(int index){
		bool rslt=false;
		if(PlayerPrefs.GetInt(ACHIEVE_OPEN+index,0)==1){
			rslt=true;
		}
		return rslt;
	}
	
	//タイプで指定した実績を開放
	public static void OpenAchieveType(ACHIEVE_TYPE type,int index=0){
		// Here index is an offset inside the type's group, not a row number: CLEAR_CHALLENGE with
		// index 2 becomes 34 + 2 = 36. The type and offset must stay within the group, because
		// nothing checks that the sum stays inside the type's rows.
		CheckIndexBase(type);
		index += IndexBase;
		// Uses the same rule as OpenAchieve: the index is opened and queued once, the first time
		// it is found closed.
		if(PlayerPrefs.GetInt(ACHIEVE_OPEN+index,0)==0){
			PlayerPrefs.SetInt(ACHIEVE_OPEN+index,1);
			newAchieveList.Add(index);
		}
	}
	
	//タイプで指定した実績が開放状態かどうかチェック
	public static bool CheckOpenAchieveType(ACHIEVE_TYPE type,int index=0){
		// Converts the type and offset the same way as OpenAchieveType, for example
		// ONLINE_BATTLE_NUM with offset 3 gives row 42, then reads that row's flag.
		CheckIndexBase(type);
		index += IndexBase;
		bool rslt=false;
		if(PlayerPrefs.GetInt(ACHIEVE_OPEN+index,0)==1){
			rslt=true;
		}
		return rslt;
	}
	
	//自分の戦績数値を保存
	public static void SetAchieveInt(ACHIEVE_TYPE type,int num){
		CheckIndexBase(type);
		// The counter key uses the enum ordinal, not IndexBase, so the CheckIndexBase call has no
		// effect on which key is written. Save is called straight away.
		PlayerPrefs.SetInt(ACHIEVE_INT+(int)type,num);
		PlayerPrefs.Save();
	}
	
	//自分の戦績数値を指定数プラス
	public static void PlusAchieveInt(ACHIEVE_TYPE type,int num=1){
		CheckIndexBase(type);
		// Reads, adds and writes back without a cap, so the stored value grows by num on each call
		// and a missing key starts from 0.
		int work=PlayerPrefs.GetInt(ACHIEVE_INT+(int)type,0);
		work+=num;
		PlayerPrefs.SetInt(ACHIEVE_INT+(int)type,work);
		PlayerPrefs.Save();
		// The lines below log the new total only for the drop-object and win-with-eraser-kind
		// counters; the other types are stored without logging.
		if(type==ACHIEVE_TYPE.DROP_OBJECT){ Debug.Log("DROP_OBJECT:"+work); }
		if(type==ACHIEVE_TYPE.WIN_AIRPLANE){ Debug.Log("WIN_AIRPLANE:"+work); }
		if(type==ACHIEVE_TYPE.WIN_CAKE){ Debug.Log("WIN_CAKE:"+work); }
		if(type==ACHIEVE_TYPE.WIN_CAR){ Debug.Log("WIN_CAR:"+work); }
		if(type==ACHIEVE_TYPE.WIN_INSECT){ Debug.Log("WIN_INSECT:"+work); }
		if(type==ACHIEVE_TYPE.WIN_NORMAL_COMBO_ERASER){ Debug.Log("WIN_NORMAL_COMBO_ERASER:"+work); }
		if(type==ACHIEVE_TYPE.WIN_ROBO){ Debug.Log("WIN_ROBO:"+work); }
		if(type==ACHIEVE_TYPE.WIN_SUSHI){ Debug.Log("WIN_SUSHI:"+work); }
	}
	//自分の戦績数値を取得
	public static int GetAchieveInt(ACHIEVE_TYPE type){
		CheckIndexBase(type);
		// Returns 0 for a type whose counter was never written.
		return PlayerPrefs.GetInt(ACHIEVE_INT+(int)type,0);
	}
	//戦績から開放する実績を取得 勝数
	public static int CheckDefaultAchieveWinNum(int win){
		// Maps a win count to one title row in the ONLINE_BATTLE_WIN group. Counts below 10 fall
		// through every branch and return 1, which is a start-available row, not a win title.
		int index=1;
		CheckIndexBase(ACHIEVE_TYPE.ONLINE_BATTLE_WIN);
		// The thresholds are tested from highest to lowest, so the first match is the highest tier
		// reached: win = 650 fails every test down to 600 and gives 73 + 5 = 78, and win = 10000
		// gives 73 + 10 = 83.
		if(win>=10000){
			index=IndexBase+10;
		}else if(win>=5000){
			index=IndexBase+9;
		}else if(win>=3000){
			index=IndexBase+8;
		}else if(win>=1000){
			index=IndexBase+7;
		}else if(win>=600){
			// The 600-win tier maps to offset 5 and the 1000-win tier above it to offset 7; no
			// branch returns offset 6.
			index=IndexBase+5;
		}else if(win>=300){
			index=IndexBase+4;
		}else if(win>=100){
			index=IndexBase+3;
		}else if(win>=60){
			index=IndexBase+2;
		}else if(win>=30){
			index=IndexBase+1;
		}else if(win>=10){
			index=IndexBase+0;
		}
		return index;
	}
}
