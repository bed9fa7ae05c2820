/// <summary>
/// Shared enumerations for data categories, control input, databases, tables, column storage kinds,
/// game modes, end-point and wrap modes, plus a parameterless callback delegate type.
/// </summary>
public enum DataType{
	Audio = 0 ,
	Car = 1 ,
	Scene = 2 ,
	Effect = 3,
	CarLight = 4 ,
	MainGameUI = 5 ,
	MainMenuUI = 6 ,
	MainMapUI = 7
};

/// <summary>
/// Control type. 手机控制方式.
/// </summary>
public enum ControlType{
	mouseControl = 0,
	touchControl = 1 ,
};




public enum DataBaseName{
	
	staticdb = 0,
	
	dynamicdb = 1
}

public enum ColumnType{
	
	INTEGER = 0,
	
	REAL = 1,

	TEXT = 2,

	BLOB = 3,

	NULL = 4
}


/// <summary>
/// Values run without gaps from 0 to 21, so casting any int in that range yields a named table.
/// </summary>
public enum TableName{
	st_test =0,
	
	st_car =1,
	
	dy_car =2,
	
	dy_component =3,
	
	st_map =4,
	
	dy_map = 5,
	
	st_role =6,
	
	dy_role=7,
	
	st_prop=8,
	
	dy_prop = 9,
	
	roleskillinfo = 10,
	
	playerinfo = 11,
	
	dy_search = 12,	
	
	teachstep = 13,
	
	conversation = 14,
	
	sys_rendersettings = 15,
	
	sys_minimapsettings = 16,
	
	sys_carlightsettings = 17,
	
	sys_carhighmodelcolorsettings = 18,
	
	sys_carlowmodelcolorsettings = 19,
	
	achievement = 20,
	sys_carcolorsettings = 21
	
};

public enum GameType{
	Racing = 0,
	Chase = 1,
	KnockOut = 2,
	Crash = 3,
	TimeLimit = 4
}

public delegate void OnEndCallback();

public enum eEndPointsMode{
	AUTO = 0,
	AUTOCLOSED = 1,
	EXPLICIT = 2
}

public enum eWrapMode{
	ONCE = 0,
	LOOP = 1
}
