/*
 * Declares row classes that Table and Column attributes bind to database tables. Each class names
 * its table through TableName and, in every case here, the staticdb database, even those whose
 * summaries call them dynamic. Each property names a column that always matches its own name and
 * declares a type: INTEGER is held as int, TEXT as string, and REAL as float or bool. The row
 * classes hold no logic or checks, and each keys on an int id flagged PrimaryKey. SettlementData
 * carries no attributes; its constructor gathers a player row, map, car and role rows, and three
 * int figures into one object.
 */
#region using


#endregion

/// <summary>
/// 静态地图信息
/// </summary>
[Table (tableName = TableName.st_map, database = DataBaseName.staticdb)]
public class StMapInfo
{
    /// <summary>
    /// Only id is flagged PrimaryKey in this class, so a map row is identified by id alone.
    /// </summary>
    [Column (columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    /// <summary>
    /// A plain INTEGER column: the attribute declares no link to any other table, so a match with
    /// another table's id rests only on the stored data.
    /// </summary>
    [Column (columnName = "st_id", columnType = ColumnType.INTEGER)]
    public int st_id { get; set; }

    /// <summary>
    /// st_carid, carlevel and st_roleid are also bare ints with no declared constraint, so a zero
    /// or an id with no matching row is not rejected here.
    /// </summary>
    [Column (columnName = "st_carid", columnType = ColumnType.INTEGER)]
    public int st_carid { get; set; }

    [Column (columnName = "carlevel", columnType = ColumnType.INTEGER)]
    public int carlevel { get; set; }

    [Column (columnName = "st_roleid", columnType = ColumnType.INTEGER)]
    public int st_roleid { get; set; }

    /// <summary>
    /// cityname and cityenname are two independent TEXT columns; the class stores both and prefers
    /// neither.
    /// </summary>
    [Column (columnName = "cityname", columnType = ColumnType.TEXT)]
    public string cityname { get; set; }

    [Column (columnName = "cityenname", columnType = ColumnType.TEXT)]
    public string cityenname { get; set; }

    [Column (columnName = "title", columnType = ColumnType.TEXT)]
    public string title { get; set; }

    /// <summary>
    /// type is TEXT rather than an enum, so any string, including an empty one, is accepted.
    /// </summary>
    [Column (columnName = "type", columnType = ColumnType.TEXT)]
    public string type { get; set; }

    /// <summary>
    /// pos is kept as raw TEXT; whatever layout the string has, this property stores it unparsed.
    /// </summary>
    [Column (columnName = "pos", columnType = ColumnType.TEXT)]
    public string pos { get; set; }

    [Column (columnName = "vitnum", columnType = ColumnType.INTEGER)]
    public int vitnum { get; set; }

    /// <summary>
    /// target and mission are free TEXT columns, and count below is a separate INTEGER; nothing
    /// here ties the three together.
    /// </summary>
    [Column (columnName = "target", columnType = ColumnType.TEXT)]
    public string target { get; set; }

    [Column (columnName = "mission", columnType = ColumnType.TEXT)]
    public string mission { get; set; }

    [Column (columnName = "count", columnType = ColumnType.INTEGER)]
    public int count { get; set; }

    /// <summary>
    /// time is declared TEXT while timelimit is REAL read into a float, so the two time values are
    /// stored and read in different forms.
    /// </summary>
    [Column (columnName = "time", columnType = ColumnType.TEXT)]
    public string time { get; set; }

    /// <summary>
    /// laps is a bare int; zero or a negative count is not rejected by this class.
    /// </summary>
    [Column (columnName = "laps", columnType = ColumnType.INTEGER)]
    public int laps { get; set; }

    [Column (columnName = "timelimit", columnType = ColumnType.REAL)]
    public float timelimit { get; set; }

    /// <summary>
    /// rewardexperience and rewardmoney are separate INTEGER columns, independent of the five
    /// numbered reward slots that follow.
    /// </summary>
    [Column (columnName = "rewardexperience", columnType = ColumnType.INTEGER)]
    public int rewardexperience { get; set; }

    [Column (columnName = "rewardmoney", columnType = ColumnType.INTEGER)]
    public int rewardmoney { get; set; }

    /// <summary>
    /// 里程
    /// </summary>
    [Column (columnName = "mileage", columnType = ColumnType.INTEGER)]
    public int mileage { get; set; }

    /// <summary>
    /// 每五名奖励JewelType
    /// </summary>
    [Column (columnName = "reward_1", columnType = ColumnType.INTEGER)]
    public int reward_1 { get; set; }

    /// <summary>
    /// 每五名奖励JewelType
    /// </summary>
    [Column (columnName = "reward_2", columnType = ColumnType.INTEGER)]
    public int reward_2 { get; set; }

    /// <summary>
    /// 每五名奖励JewelType
    /// </summary>
    [Column (columnName = "reward_3", columnType = ColumnType.INTEGER)]
    public int reward_3 { get; set; }

    /// <summary>
    /// 每五名奖励JewelType
    /// </summary>
    [Column (columnName = "reward_4", columnType = ColumnType.INTEGER)]
    public int reward_4 { get; set; }

    /// <summary>
    /// 每五名奖励JewelType
    /// </summary>
    [Column (columnName = "reward_5", columnType = ColumnType.INTEGER)]
    public int reward_5 { get; set; }

    /// <summary>
    /// enemy_1 to enemy_5 are five TEXT slots numbered like reward_1 to reward_5 above; an unused
    /// slot is simply a null or empty string, which the class does not tell apart.
    /// </summary>
    [Column (columnName = "enemy_1", columnType = ColumnType.TEXT)]
    public string enemy_1 { get; set; }

    [Column (columnName = "enemy_2", columnType = ColumnType.TEXT)]
    public string enemy_2 { get; set; }

    [Column (columnName = "enemy_3", columnType = ColumnType.TEXT)]
    public string enemy_3 { get; set; }

    [Column (columnName = "enemy_4", columnType = ColumnType.TEXT)]
    public string enemy_4 { get; set; }

    [Column (columnName = "enemy_5", columnType = ColumnType.TEXT)]
    public string enemy_5 { get; set; }

    /// <summary>
    /// aihp, aipower and aispeed form one stat set, with hp as INTEGER and power and speed as REAL
    /// floats; the boss columns below repeat this three-column shape.
    /// </summary>
    [Column (columnName = "aihp", columnType = ColumnType.INTEGER)]
    public int aihp { get; set; }

    [Column (columnName = "aipower", columnType = ColumnType.REAL)]
    public float aipower { get; set; }

    [Column (columnName = "aispeed", columnType = ColumnType.REAL)]
    public float aispeed { get; set; }

    /// <summary>
    /// Same shape as the ai set: bosshp as INTEGER, bosspower and bossspeed as REAL floats.
    /// </summary>
    [Column (columnName = "bosshp", columnType = ColumnType.INTEGER)]
    public int bosshp { get; set; }

    [Column (columnName = "bosspower", columnType = ColumnType.REAL)]
    public float bosspower { get; set; }

    [Column (columnName = "bossspeed", columnType = ColumnType.REAL)]
    public float bossspeed { get; set; }
}
/// <summary>
/// 动态地图信息
/// </summary>
[Table (tableName = TableName.dy_map, database = DataBaseName.staticdb)]
public class DyMapInfo
{
    /// <summary>
    /// DyMapInfo has no st_id column, so its rows relate to other tables only through the id value
    /// itself.
    /// </summary>
    [Column (columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    /// <summary>
    /// state is a bare int; the class gives it no named values or range.
    /// </summary>
    [Column (columnName = "state", columnType = ColumnType.INTEGER)]
    public int state { get; set; }

    /// <summary>
    /// btime is TEXT, so any time it holds is a string that callers format and parse themselves.
    /// </summary>
    [Column (columnName = "btime", columnType = ColumnType.TEXT)]
    public string btime { get; set; }

    /// <summary>
    /// star is an int with no bound, and nothing here ties it to the three target flags below.
    /// </summary>
    [Column (columnName = "star", columnType = ColumnType.INTEGER)]
    public int star { get; set; }

    /// <summary>
    /// target0, target1 and target2 are independent bool flags; the class does not require them to
    /// be set in any order.
    /// </summary>
    [Column (columnName = "target0", columnType = ColumnType.REAL)]
    public bool target0 { get; set; }

    [Column (columnName = "target1", columnType = ColumnType.REAL)]
    public bool target1 { get; set; }

    [Column (columnName = "target2", columnType = ColumnType.REAL)]
    public bool target2 { get; set; }
}
/// <summary>
/// 静态角色信息
/// </summary>
[Table (tableName = TableName.st_role, database = DataBaseName.staticdb)]
public class StRoleInfo
{
    /// <summary>
    /// Primary key of the static role row; no other column here is flagged as a key.
    /// </summary>
    [Column (columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column (columnName = "name", columnType = ColumnType.TEXT)]
    public string name { get; set; }

    /// <summary>
    /// ap, at and ash reuse the column names of DyRoleInfo, whose comments describe them as totals;
    /// here they are plain INTEGER columns of the static row.
    /// </summary>
    [Column (columnName = "ap", columnType = ColumnType.INTEGER)]
    public int ap { get; set; }

    [Column (columnName = "at", columnType = ColumnType.INTEGER)]
    public int at { get; set; }

    [Column (columnName = "ash", columnType = ColumnType.INTEGER)]
    public int ash { get; set; }

    /// <summary>
    /// tpic and pexp are plain INTEGER columns with no range set by the class.
    /// </summary>
    [Column (columnName = "tpic", columnType = ColumnType.INTEGER)]
    public int tpic { get; set; }

    [Column (columnName = "pexp", columnType = ColumnType.INTEGER)]
    public int pexp { get; set; }

    /// <summary>
    /// color, lic and rank are TEXT here and also in DyRoleInfo under the same column names, so the
    /// two row types share these three fields in form.
    /// </summary>
    [Column (columnName = "color", columnType = ColumnType.TEXT)]
    public string color { get; set; }

    [Column (columnName = "lic", columnType = ColumnType.TEXT)]
    public string lic { get; set; }

    [Column (columnName = "rank", columnType = ColumnType.TEXT)]
    public string rank { get; set; }

    /// <summary>
    /// seed also appears in DyRoleInfo as an INTEGER column of the same name.
    /// </summary>
    [Column (columnName = "seed", columnType = ColumnType.INTEGER)]
    public int seed { get; set; }

    /// <summary>
    /// skill1 to skill3 are three INTEGER slots; RoleSkillInfo rows are keyed by id, but no link
    /// between the two is declared.
    /// </summary>
    [Column (columnName = "skill1", columnType = ColumnType.INTEGER)]
    public int skill1 { get; set; }

    [Column (columnName = "skill2", columnType = ColumnType.INTEGER)]
    public int skill2 { get; set; }

    [Column (columnName = "skill3", columnType = ColumnType.INTEGER)]
    public int skill3 { get; set; }

    /// <summary>
    /// type is a separate TEXT column, independent of the seed column above.
    /// </summary>
    [Column (columnName = "type", columnType = ColumnType.TEXT)]
    public string type { get; set; }

    [Column (columnName = "intro", columnType = ColumnType.TEXT)]
    public string intro { get; set; }
}
/// <summary>
/// 动态角色信息
/// </summary>
[Table (tableName = TableName.dy_role, database = DataBaseName.staticdb)]
public class DyRoleInfo
{
    /// <summary>
    /// DyRoleInfo has no st_ column, so static and dynamic role rows relate only through their
    /// stored values.
    /// </summary>
    [Column (columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    /// <summary>
    /// 类型
    /// </summary>
    [Column (columnName = "seed", columnType = ColumnType.INTEGER)]
    public int seed { get; set; }

    /// <summary>
    /// 总攻击力
    /// </summary>
    [Column (columnName = "ap", columnType = ColumnType.INTEGER)]
    public int ap { get; set; }

    /// <summary>
    /// 总敏捷力
    /// </summary>
    [Column (columnName = "at", columnType = ColumnType.INTEGER)]
    public int at { get; set; }

    /// <summary>
    /// 总防御力
    /// </summary>
    [Column (columnName = "ash", columnType = ColumnType.INTEGER)]
    public int ash { get; set; }

    /// <summary>
    /// 最大攻击力增加值
    /// </summary>
    [Column (columnName = "gain", columnType = ColumnType.INTEGER)]
    public int gain { get; set; }

    /// <summary>
    /// 0表未解锁，1表已解锁
    /// </summary>
    [Column (columnName = "unlock", columnType = ColumnType.INTEGER)]
    public int unlock { get; set; }

    /// <summary>
    /// 图片ID
    /// </summary>
    [Column (columnName = "pic", columnType = ColumnType.INTEGER)]
    public int pic { get; set; }

    /// <summary>
    /// 车辆等级
    /// </summary>
    [Column (columnName = "level", columnType = ColumnType.INTEGER)]
    public int level { get; set; }

    /// <summary>
    /// 车辆颜色
    /// </summary>
    [Column (columnName = "color", columnType = ColumnType.TEXT)]
    public string color { get; set; }

    /// <summary>
    /// 车行牌名号
    /// </summary>
    [Column (columnName = "lic", columnType = ColumnType.TEXT)]
    public string lic { get; set; }

    /// <summary>
    /// 车行行驶里程
    /// </summary>
    [Column (columnName = "mileage", columnType = ColumnType.INTEGER)]
    public int mileage { get; set; }

    /// <summary>
    /// 车辆段位
    /// </summary>
    [Column (columnName = "rank", columnType = ColumnType.TEXT)]
    public string rank { get; set; }

    /// <summary>
    /// 当前经验值
    /// </summary>
    [Column (columnName = "exp", columnType = ColumnType.INTEGER)]
    public int exp { get; set; }
}
/// <summary>
/// 玩家信息
/// </summary>
[Table (tableName = TableName.playerinfo, database = DataBaseName.staticdb)]
public class PlayerInfo
{
    /// <summary>
    /// Only id is flagged as the key, so the class itself does not limit the table to one player
    /// row.
    /// </summary>
    [Column (columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    /// <summary>
    /// money and diamond are separate INTEGER columns held as int, so each is bounded by the int
    /// range and nothing here stops it going negative.
    /// </summary>
    [Column (columnName = "money", columnType = ColumnType.INTEGER)]
    public int money { get; set; }

    [Column (columnName = "diamond", columnType = ColumnType.INTEGER)]
    public int diamond { get; set; }

    /// <summary>
    /// teamname is free TEXT with no length limit set by the class.
    /// </summary>
    [Column (columnName = "teamname", columnType = ColumnType.TEXT)]
    public string teamname { get; set; }

    [Column (columnName = "sp", columnType = ColumnType.INTEGER)]
    public int sp { get; set; }

    /// <summary>
    /// roleid and carid are bare ints; selectroleid further down is a separate column, so a row can
    /// hold two role ids that differ.
    /// </summary>
    [Column (columnName = "roleid", columnType = ColumnType.INTEGER)]
    public int roleid { get; set; }

    [Column (columnName = "carid", columnType = ColumnType.INTEGER)]
    public int carid { get; set; }

    /// <summary>
    /// nos, magnet and fix are three INTEGER counts with no upper or lower bound in this class.
    /// </summary>
    [Column (columnName = "nos", columnType = ColumnType.INTEGER)]
    public int nos { get; set; }

    [Column (columnName = "magnet", columnType = ColumnType.INTEGER)]
    public int magnet { get; set; }

    [Column (columnName = "fix", columnType = ColumnType.INTEGER)]
    public int fix { get; set; }

    /// <summary>
    /// lic is TEXT and licnum a separate INTEGER; nothing here keeps the two in step.
    /// </summary>
    [Column (columnName = "lic", columnType = ColumnType.TEXT)]
    public string lic { get; set; }

    [Column (columnName = "licnum", columnType = ColumnType.INTEGER)]
    public int licnum { get; set; }

    /// <summary>
    /// sptime is kept as TEXT beside the INTEGER sp column, so any time it holds is a string.
    /// </summary>
    [Column (columnName = "sptime", columnType = ColumnType.TEXT)]
    public string sptime { get; set; }

    /// <summary>
    /// music and sound are two independent bool switches.
    /// </summary>
    [Column (columnName = "music", columnType = ColumnType.REAL)]
    public bool music { get; set; }

    [Column (columnName = "sound", columnType = ColumnType.REAL)]
    public bool sound { get; set; }

    /// <summary>
    /// storyboard1, storyboard2, gameguide and uiguide are ints, not bools, so each can hold more
    /// than two states.
    /// </summary>
    [Column (columnName = "storyboard1", columnType = ColumnType.INTEGER)]
    public int storyboard1 { get; set; }

    [Column (columnName = "storyboard2", columnType = ColumnType.INTEGER)]
    public int storyboard2 { get; set; }

    [Column (columnName = "gameguide", columnType = ColumnType.INTEGER)]
    public int gameguide { get; set; }

    [Column (columnName = "uiguide", columnType = ColumnType.INTEGER)]
    public int uiguide { get; set; }

    /// <summary>
    /// openningspeedup, rebornspeedup and energybonus are bool flags; the column names must match
    /// the stored table exactly as spelled.
    /// </summary>
    [Column (columnName = "openningspeedup", columnType = ColumnType.REAL)]
    public bool openningspeedup { get; set; }

    [Column (columnName = "rebornspeedup", columnType = ColumnType.REAL)]
    public bool rebornspeedup { get; set; }

    [Column (columnName = "energybonus", columnType = ColumnType.REAL)]
    public bool energybonus { get; set; }

    /// <summary>
    /// selectroleid is an int column separate from roleid above.
    /// </summary>
    [Column (columnName = "selectroleid", columnType = ColumnType.INTEGER)]
    public int selectroleid { get; set; }

    /// <summary>
    /// The four isBuy flags are independent bools; setting one does not affect the others.
    /// </summary>
    [Column (columnName = "isBuyComps", columnType = ColumnType.REAL)]
    public bool isBuyComps { get; set; }

    [Column (columnName = "isBuyGift", columnType = ColumnType.REAL)]
    public bool isBuyGift { get; set; }

    [Column (columnName = "isBuyFemale", columnType = ColumnType.REAL)]
    public bool isBuyFemale { get; set; }

    [Column (columnName = "isBuyMale", columnType = ColumnType.REAL)]
    public bool isBuyMale { get; set; }
}
/// <summary>
/// 动态搜索区信息
/// </summary>
[Table (tableName = TableName.dy_search, database = DataBaseName.staticdb)]
public class Search
{
    /// <summary>
    /// Only id is the key; the other six columns form three pairs by their 0 to 2 suffix.
    /// </summary>
    [Column (columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    /// <summary>
    /// searchtotal0 to searchtotal2 pair by suffix with sccnum0 to sccnum2; the class does not
    /// check that a sccnum stays within its searchtotal.
    /// </summary>
    [Column (columnName = "searchtotal0", columnType = ColumnType.INTEGER)]
    public int searchtotal0 { get; set; }

    [Column (columnName = "searchtotal1", columnType = ColumnType.INTEGER)]
    public int searchtotal1 { get; set; }

    [Column (columnName = "searchtotal2", columnType = ColumnType.INTEGER)]
    public int searchtotal2 { get; set; }

    [Column (columnName = "sccnum0", columnType = ColumnType.INTEGER)]
    public int sccnum0 { get; set; }

    [Column (columnName = "sccnum1", columnType = ColumnType.INTEGER)]
    public int sccnum1 { get; set; }

    [Column (columnName = "sccnum2", columnType = ColumnType.INTEGER)]
    public int sccnum2 { get; set; }
}
/// <summary>
/// 角色技能介绍信息
/// </summary>
[Table (tableName = TableName.roleskillinfo, database = DataBaseName.staticdb)]
public class RoleSkillInfo
{
    /// <summary>
    /// Three columns only: the id key and two TEXT fields, name and intro.
    /// </summary>
    [Column (columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column (columnName = "name", columnType = ColumnType.TEXT)]
    public string name { get; set; }

    [Column (columnName = "intro", columnType = ColumnType.TEXT)]
    public string intro { get; set; }
}
/// <summary>
/// 静态道具信息
/// </summary>
[Table (tableName = TableName.st_prop, database = DataBaseName.staticdb)]
public class StProp
{
    /// <summary>
    /// Static prop row: id key, TEXT name and intro, and one INTEGER money column.
    /// </summary>
    [Column (columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column (columnName = "name", columnType = ColumnType.TEXT)]
    public string name { get; set; }

    /// <summary>
    /// money shares its column name with PlayerInfo.money but belongs to a separate table.
    /// </summary>
    [Column (columnName = "money", columnType = ColumnType.INTEGER)]
    public int money { get; set; }

    [Column (columnName = "intro", columnType = ColumnType.TEXT)]
    public string intro { get; set; }
}
/// <summary>
/// 动态道具信息
/// </summary>
[Table (tableName = TableName.dy_prop, database = DataBaseName.staticdb)]
public class DyProp
{
    /// <summary>
    /// Dynamic prop row with its own id key and an st_id column.
    /// </summary>
    [Column (columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    /// <summary>
    /// st_id is a bare int with no declared link, the same column name StMapInfo uses.
    /// </summary>
    [Column (columnName = "st_id", columnType = ColumnType.INTEGER)]
    public int st_id { get; set; }

    /// <summary>
    /// num and total are separate ints; nothing here stops num from exceeding total or going
    /// negative.
    /// </summary>
    [Column (columnName = "num", columnType = ColumnType.INTEGER)]
    public int num { get; set; }

    [Column (columnName = "total", columnType = ColumnType.INTEGER)]
    public int total { get; set; }

    /// <summary>
    /// appear is an int, not a bool, so it may hold more than two values.
    /// </summary>
    [Column (columnName = "appear", columnType = ColumnType.INTEGER)]
    public int appear { get; set; }
}

/// <summary>
/// A row of one id key and five INTEGER step columns, bound to the teachstep table in staticdb like
/// the rest.
/// </summary>
[Table (tableName = TableName.teachstep, database = DataBaseName.staticdb)]
public class Teachstep
{
    [Column (columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    /// <summary>
    /// step1 to step5 are ints rather than bools, so each may hold more than two states.
    /// </summary>
    [Column (columnName = "step1", columnType = ColumnType.INTEGER)]
    public int step1 { get; set; }

    [Column (columnName = "step2", columnType = ColumnType.INTEGER)]
    public int step2 { get; set; }

    [Column (columnName = "step3", columnType = ColumnType.INTEGER)]
    public int step3 { get; set; }

    [Column (columnName = "step4", columnType = ColumnType.INTEGER)]
    public int step4 { get; set; }

    [Column (columnName = "step5", columnType = ColumnType.INTEGER)]
    public int step5 { get; set; }
}

/// <summary>
/// Each row holds one TEXT content line with its map_id, roleid and flags, keyed by id.
/// </summary>
[Table (tableName = TableName.conversation, database = DataBaseName.staticdb)]
public class Conversation
{
    [Column (columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    /// <summary>
    /// map_id is a bare int; no link to the map tables is declared.
    /// </summary>
    [Column (columnName = "map_id", columnType = ColumnType.INTEGER)]
    public int map_id { get; set; }

    /// <summary>
    /// isPlayer and roleid are separate columns; the class does not require any particular roleid
    /// when isPlayer is set.
    /// </summary>
    [Column (columnName = "isPlayer", columnType = ColumnType.REAL)]
    public bool isPlayer { get; set; }

    [Column (columnName = "roleid", columnType = ColumnType.INTEGER)]
    public int roleid { get; set; }

    [Column (columnName = "content", columnType = ColumnType.TEXT)]
    public string content { get; set; }

    /// <summary>
    /// state is an int, and isShown below is a separate bool flag that the class does not tie to
    /// it.
    /// </summary>
    [Column (columnName = "state", columnType = ColumnType.INTEGER)]
    public int state { get; set; }

    [Column (columnName = "isShown", columnType = ColumnType.REAL)]
    public bool isShown { get; set; }
}
/// <summary>
/// 渲染设置
/// </summary>
[Table (tableName = TableName.sys_rendersettings, database = DataBaseName.staticdb)]
public class SysRenderSettings
{
    /// <summary>
    /// Render settings row keyed by id; colours and camera transforms are kept as strings.
    /// </summary>
    [Column (columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    /// <summary>
    /// fogColor and ambientLight are TEXT, so colours are held as unparsed strings.
    /// </summary>
    [Column (columnName = "fogColor", columnType = ColumnType.TEXT)]
    public string fogColor { get; set; }

    /// <summary>
    /// fogDensity is REAL read into a float.
    /// </summary>
    [Column (columnName = "fogDensity", columnType = ColumnType.REAL)]
    public float fogDensity { get; set; }

    [Column (columnName = "ambientLight", columnType = ColumnType.TEXT)]
    public string ambientLight { get; set; }

    /// <summary>
    /// cameraFarClip is INTEGER held as int, so only whole values are stored.
    /// </summary>
    [Column (columnName = "cameraFarClip", columnType = ColumnType.INTEGER)]
    public int cameraFarClip { get; set; }

    /// <summary>
    /// cameraPos and cameraRot are TEXT; the class stores them as written and parses nothing.
    /// </summary>
    [Column (columnName = "cameraPos", columnType = ColumnType.TEXT)]
    public string cameraPos { get; set; }

    [Column (columnName = "cameraRot", columnType = ColumnType.TEXT)]
    public string cameraRot { get; set; }
}
/// <summary>
/// minimap设置
/// </summary>
[Table (tableName = TableName.sys_minimapsettings, database = DataBaseName.staticdb)]
public class SysMiniMapSettings
{
    /// <summary>
    /// Minimap settings: id key plus position, rotation and scale, all kept as TEXT.
    /// </summary>
    [Column (columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id {get;set;}

    [Column (columnName = "position",columnType = ColumnType.TEXT)]
    public string position { get;set; }

    [Column (columnName = "rotation",columnType = ColumnType.TEXT)]
    public string rotation { get;set; }

    [Column (columnName = "scale",columnType = ColumnType.TEXT)]
    public string scale { get;set; }
}

/// <summary>
/// car灯光设置
/// </summary>
[Table (tableName = TableName.sys_carlightsettings, database = DataBaseName.staticdb)]
public class SysCarLightSettings
{
    /// <summary>
    /// Car light row keyed by id; intensity and range are floats, while the other fields are
    /// strings.
    /// </summary>
    [Column (columnName = "id", columnType =  ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get;set; }

    /// <summary>
    /// type is TEXT, so any string is accepted as the light type.
    /// </summary>
    [Column (columnName = "type", columnType = ColumnType.TEXT)]
    public string type { get; set; }

    /// <summary>
    /// intensity and range are REAL columns read into floats.
    /// </summary>
    [Column (columnName = "intensity", columnType = ColumnType.REAL)]
    public float intensity { get; set; }

    [Column (columnName = "range", columnType = ColumnType.REAL)]
    public float range { get; set; }

    [Column (columnName = "color", columnType = ColumnType.TEXT)]
    public string color { get; set; }

    /// <summary>
    /// mask is TEXT, held as an unparsed string.
    /// </summary>
    [Column (columnName = "mask", columnType = ColumnType.TEXT)]
    public string mask { get; set; }

    [Column (columnName = "position", columnType = ColumnType.TEXT)]
    public string position { get; set; }

    [Column (columnName = "rotation", columnType = ColumnType.TEXT)]
    public string rotation { get; set; }
}

/// <summary>
/// car高模型颜色设置
/// </summary>
[Table (tableName = TableName.sys_carhighmodelcolorsettings , database = DataBaseName.staticdb)]
public class SysCarHighModelColorSettings
{
    /// <summary>
    /// Five numbered colour columns, each paired with a btn_color column of the same number, all
    /// TEXT.
    /// </summary>
    [Column (columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get;set; }

    [Column (columnName = "color1", columnType = ColumnType.TEXT)]
    public string color1 { get; set; }

    [Column (columnName = "btn_color1", columnType = ColumnType.TEXT)]
    public string btn_color1 {get;set; }

    [Column (columnName = "color2", columnType = ColumnType.TEXT)]
    public string color2 { get; set; }

    [Column (columnName = "btn_color2", columnType = ColumnType.TEXT)]
    public string btn_color2 { get; set; }

    [Column (columnName = "color3", columnType = ColumnType.TEXT)]
    public string color3 { get; set; }

    [Column (columnName = "btn_color3", columnType = ColumnType.TEXT)]
    public string btn_color3 { get; set; }

    [Column (columnName = "color4", columnType = ColumnType.TEXT)]
    public string color4 { get; set; }

    [Column (columnName = "btn_color4", columnType = ColumnType.TEXT)]
    public string btn_color4 { get; set; }

    [Column (columnName = "color5", columnType = ColumnType.TEXT)]
    public string color5 { get; set; }

    [Column (columnName = "btn_color5", columnType = ColumnType.TEXT)]
    public string btn_color5 { get; set; }
}

/// <summary>
/// car低模型颜色设置
/// </summary>
[Table (tableName = TableName.sys_carlowmodelcolorsettings, database = DataBaseName.staticdb)]
public class SysCarLowModelColorSettings
{
    /// <summary>
    /// Five colour columns numbered 1 to 5 like the high-model table, but with no btn_color pairs.
    /// </summary>
    [Column (columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey  = true)]
    public int id { get; set; }

    [Column (columnName = "color1", columnType = ColumnType.TEXT)]
    public string color1 { get; set; }

    [Column (columnName = "color2", columnType = ColumnType.TEXT)]
    public string color2 { get; set; }

    [Column (columnName = "color3", columnType = ColumnType.TEXT)]
    public string color3 { get; set; }

    [Column (columnName = "color4", columnType = ColumnType.TEXT)]
    public string color4 { get; set; }

    [Column (columnName = "color5", columnType = ColumnType.TEXT)]
    public string color5 { get; set; }
}

/// <summary>
/// 成就配置表
/// </summary>
[Table (tableName = TableName.achievement, database = DataBaseName.staticdb)]
public class Achievement
{
    /// <summary>
    /// Achievement rows are keyed by id; progress, reward and status are separate columns.
    /// </summary>
    [Column (columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get;set; }

    [Column (columnName = "content", columnType = ColumnType.TEXT)]
    public string content { get; set; }

    /// <summary>
    /// num and totalnum are separate ints; the class neither caps num at totalnum nor computes
    /// completion from them.
    /// </summary>
    [Column (columnName = "num", columnType = ColumnType.INTEGER)]
    public int num { get; set; }

    [Column (columnName = "totalnum", columnType = ColumnType.INTEGER)]
    public int totalnum { get; set; }

    [Column (columnName = "rewardcontent", columnType = ColumnType.TEXT)]
    public string rewardcontent { get; set; }

    /// <summary>
    /// rewardtype is TEXT, while rewardid and rewardnum are INTEGER columns beside it.
    /// </summary>
    [Column (columnName = "rewardtype", columnType = ColumnType.TEXT)]
    public string rewardtype { get; set; }

    [Column (columnName = "rewardid", columnType = ColumnType.INTEGER)]
    public int rewardid { get; set; }

    [Column (columnName = "rewardnum", columnType = ColumnType.INTEGER)]
    public int rewardnum { get; set; }

    /// <summary>
    /// iscomplete and isgain are independent bools; nothing here prevents isgain from being true
    /// while iscomplete is false.
    /// </summary>
    [Column (columnName = "iscomplete", columnType = ColumnType.REAL)]
    public bool iscomplete { get; set; }

    [Column (columnName = "isgain", columnType = ColumnType.REAL)]
    public bool isgain { get; set; }
}
/// <summary>
/// Plain class with no Table attribute and public fields rather than properties, bundling the
/// records and figures passed to its constructor.
/// </summary>
public class SettlementData
{
    /// <summary>
    /// The record fields hold the objects passed to the constructor; for the row classes above,
    /// which are reference types, the caller and this object share the same instances.
    /// </summary>
    public PlayerInfo playerinfo;
    public StMapInfo stMapInfo;
    public DyMapInfo dyMapInfo;
    public StCarInfo stCarInfo;
    public DyCarInfo dyCarInfo;
    public StRoleInfo stRoleInfo;
    public DyRoleInfo dyRoleInfo;
    /// <summary>
    /// money, time and rank are plain ints with no range checks.
    /// </summary>
    public int money;
    public int time;
    public int rank;

    /// <summary>
    /// Assigns each argument to its field and nothing else: there are no null checks, so a null
    /// record is stored as null. Passing 500, 90 and 1 as the last three arguments leaves money
    /// 500, time 90 and rank 1.
    /// </summary>
    public SettlementData(PlayerInfo _playerinfo, StMapInfo _stMapInfo, DyMapInfo _dyMapInfo, StCarInfo _stCarInfo, DyCarInfo _dyCarInfo, StRoleInfo _stRoleInfo, DyRoleInfo _dyRoleInfo, int _money, int _time, int _rank)
    {
        playerinfo = _playerinfo;
        stMapInfo = _stMapInfo;
        dyMapInfo = _dyMapInfo;
        stCarInfo = _stCarInfo;
        dyCarInfo = _dyCarInfo;
        stRoleInfo = _stRoleInfo;
        dyRoleInfo = _dyRoleInfo;
        money = _money;
        time = _time;
        rank = _rank;
    }
}
