/*
 * Gathers static helpers used across the game: plain and encrypted UTF-8 file I/O, prefab loading
 * from Resources, parsing of time, vector and colour strings, car material recolouring, and role
 * experience and level-up arithmetic. Most methods are independent and keep no state.
 * RoleChangeToEXP drives the progression path: it calls CalcRoleExp for each level threshold, then
 * RoleLevelUp for stat gains, then saves through LocalDataService. ParseOpenBox is the one method
 * that reports through static fields; callers read dyPropId after calling it.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Text;
using System.Collections.Generic;
public static class Tools
{
	public static string dbFolder = "dbFolder";
	
	/// <summary>
	/// Holds the candidate list from the most recent ParseOpenBox call; it is overwritten on every
	/// call with kind 0 or 1.
	/// </summary>
	private static ComponentInfo[] component;
	
	/// <summary>
	/// Output of ParseOpenBox: the id it picked at random, read by the caller after the call
	/// returns.
	/// </summary>
	public static int dyPropId;
	
	/// <summary>
	/// 计算属性点及概率模型
	/// </summary>
	private static int[][] statGains = new int[][]{new int[]{2,1,1},new int[]{1,2,1},new int[]{1,1,2}};
	
	/// <summary>
	/// Gets the device ID.
	/// </summary>
	/// <returns>The device ID.</returns>
	public static string GetDeviceID()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}
	
	/// <summary>
	/// Creates the hash.
	/// </summary>
	/// <returns>The hash.</returns>
	/// <param name="parmList">Parm list.</param>
	public static Hashtable CreateHash(params object[] parmList) 
	{
		// Arguments are taken as key, value pairs. With an odd count, parmList[i+1] goes out of
		// range. A repeated key makes Hashtable.Add throw.
		Hashtable tmpHash = new Hashtable();
		for (int i=0; i<parmList.Length; i+=2) 
		{
			tmpHash.Add(parmList[i].ToString(),parmList[i+1]);
		}
		return tmpHash;
	}
	
	/// <summary>
	/// Reads the string from file.
	/// </summary>
	/// <returns>The string from file.</returns>
	/// <param name="path">Path.</param>
	public static string ReadStringFromFile(string path)
	{
		try
		{
			// A missing file is reported as an IOException rather than being created by the
			// FileStream.
			if (!File.Exists(path)){
				throw new IOException("File not exists!");
			}
			
			using(FileStream fs = new FileStream(path, FileMode.Open)){
				StreamReader sr = new StreamReader(fs, Encoding.UTF8);
				string text = sr.ReadToEnd();
				sr.Close();
				sr.Dispose();
				fs.Close();
				fs.Dispose();
				return text;
			}
		}
		catch(IOException e)
		{
			throw e;
		} 
	}
	
	public static string ReadDecryptStringFromFile(string path)
	{
		try
		{
			if (!File.Exists(path)){
				throw new IOException("File not exists!");
			}
			
			using(FileStream fs = new FileStream(path, FileMode.Open)){
				StreamReader sr = new StreamReader(fs, Encoding.UTF8);
				string text = sr.ReadToEnd();
				sr.Close();
				sr.Dispose();
				fs.Close();
				fs.Dispose();
				// The whole file is read as one string and passed to EncryptTool.Decrypt; it reads
				// files written by WriteEncryptStringToFile.
				return EncryptTool.Decrypt(text);
			}
		}
		catch(IOException e)
		{
			throw e;
		} 
	}
	
	/// <summary>
	/// Write the string text to file at path.
	/// </summary>
	/// <returns>The string to file.</returns>
	/// <param name="path">Path.</param>
	/// <param name="text">Text.</param>
	public static void WriteStringToFile(string path, string text)
	{
		try
		{
			// FileMode.Create truncates an existing file, so the text replaces the old contents
			// rather than being appended.
			using(FileStream fs = new FileStream(path, FileMode.Create)){
				StreamWriter sw = new StreamWriter(fs, Encoding.UTF8);
				sw.Write(text);
				sw.Flush();
				sw.Close();
				sw.Dispose();
				fs.Close();
				fs.Dispose();
			}
		}
		catch(IOException e)
		{
			throw e;
		}    
	}
	
	public static void WriteEncryptStringToFile(string path, string text)
	{
		try
		{
			using(FileStream fs = new FileStream(path, FileMode.Create)){
				StreamWriter sw = new StreamWriter(fs, Encoding.UTF8);
				// Only the result of EncryptTool.Encrypt is stored, so the file must be read back
				// through ReadDecryptStringFromFile.
				sw.Write(EncryptTool.Encrypt(text));
				sw.Flush();
				sw.Close();
				sw.Dispose();
				fs.Close();
				fs.Dispose();
			}
		}
		catch(IOException e)
		{
			throw e;
		}    
	}
	
	/// <summary>
	/// Loads the data object.
	/// </summary>
	/// <returns>The data object.</returns>
	/// <param name="parent">Parent.</param>
	/// <param name="type">Type.</param>
	/// <param name="prefabName">Prefab name.</param>
	public static GameObject LoadDataObject(GameObject parent, DataType type,  string prefabName)
	{
		GameObject obj = null;
		// Each type maps to a Resources subfolder, for example Car with "A1" loads "Car/A1".
		// NGUITools.AddChild instantiates that prefab under parent. An unlisted type returns null
		// without loading anything.
		switch(type){
		case DataType.Audio:
			obj = NGUITools.AddChild(parent, Resources.Load<GameObject>(string.Format("Audios/{0}", prefabName)));
			return obj;
		case DataType.Car:	
			obj = NGUITools.AddChild(parent, Resources.Load<GameObject>(string.Format("Car/{0}", prefabName)));
			return obj;
		case DataType.Scene:
			obj = NGUITools.AddChild(parent, Resources.Load<GameObject>(string.Format("Scene/{0}", prefabName)));
			return obj;
		case DataType.Effect:
			obj = NGUITools.AddChild(parent, Resources.Load<GameObject>(string.Format("Effects/{0}", prefabName)));
			return obj;
		case DataType.CarLight:
			obj = NGUITools.AddChild(parent, Resources.Load<GameObject>(string.Format("Light/{0}", prefabName)));
			return obj;
		case DataType.MainGameUI:
			obj = NGUITools.AddChild(parent, Resources.Load<GameObject>(string.Format("MainGameUI/{0}", prefabName)));
			return obj;
		case DataType.MainMenuUI:
			obj = NGUITools.AddChild(parent, Resources.Load<GameObject>(string.Format("MainMenuUI/{0}", prefabName)));
			return obj;
		case DataType.MainMapUI:
			obj = NGUITools.AddChild(parent, Resources.Load<GameObject>(string.Format("MainMapUI/{0}", prefabName)));
			return obj;
		default:
			return null;
		}	
	}
	
	/// <summary>
	/// 计算角色距离下级所需要的经验
	/// </summary>
	/// <returns>The role EXP.</returns>
	/// <param name="level">Level.</param>
	public static int CalcRoleExp(int level)
	{
		// The curve switches from quadratic to cubic at level 11: level 10 needs 70+4*100=470,
		// while level 11 needs 70+5*1331=6725.
		if (level < 11)
		{
			return Mathf.FloorToInt(70 +  4 * Mathf.Pow(level, 2));
		}
		else
		{
			return Mathf.FloorToInt(70 + 5 * Mathf.Pow(level, 3));
		}
	}
	
	
	/// <summary>
	/// Parse the string to time. format [min:sec:ster]
	/// </summary>
	/// <returns>The string to time.</returns>
	/// <param name="time">Time.</param>
	public static int ParseStringToTime(string time)
	{
		//min
		int min = int.Parse(time.Substring(0, 2));
		// Fixed offsets skip the separator characters at index 2 and 5 without checking them, so
		// "01:23:456" and "01:23.456" both parse to 1*60000+23*1000+456=83456 ms.
		int sec = int.Parse(time.Substring(3,2));
		int ster = int.Parse(time.Substring(6,3));
		return min * 60 * 1000 + sec * 1000 + ster;
	}
	
	/// <summary>
	/// Parses the stert time to string.
	/// </summary>
	/// <returns>The stert time to string.</returns>
	/// <param name="time">Time.</param>
	public static string ParseTimeToString(int time)
	{
		// Splits milliseconds into minutes, seconds and milliseconds, zero-padded to 2, 2 and 3
		// digits: 83456 gives "01:23.456". Minutes are not capped at 59.
		string min = (time / 60000) >= 10 ? (time / 60000).ToString(): string.Format("0{0}",(time / 60000).ToString());
		string sec = (time % 60000 / 1000) >= 10 ? (time % 60000 / 1000).ToString(): string.Format("0{0}",(time % 60000 / 1000).ToString());
		string ster = (time % 60000 % 1000) >= 100 ? (time % 60000 % 1000).ToString(): (time % 60000 % 1000) >= 10 ?  string.Format("0{0}",(time % 60000 % 1000).ToString()) : string.Format("00{0}",(time % 60000 % 1000).ToString());
		return string.Format("{0}:{1}.{2}", min, sec, ster);
	}
	
	/// <summary>
	/// Parses the string to position.
	/// 0,0,0
	/// </summary>
	/// <returns>The string to position.</returns>
	/// <param name="vector">Vector.</param>
	public static float[] ParseStringToVector3(string vector)
	{
		// Missing components stay 0. More than three comma parts overflow the array and throw.
		string[] array = vector.Split(',');
		float[] vect3 = new float[3];
		for (int i = 0; i < array.Length; i++) {
			vect3[i] = float.Parse(array[i]);
		}
		return vect3;
	}
	
	/// <summary>
	/// Parses the string to color.
	/// </summary>
	/// <returns>The string to color.</returns>
	/// <param name="rgba">Rgba.</param>
	public static float[] ParseStringToColorRGBA(string rgba)
	{
		string[] array = rgba.Split(',');
		float[] color = new float[4];
		for (int i = 0; i < array.Length; i++) {
			// Channels are given on a 0–255 scale and divided down to Unity's 0–1 range:
			// "255,0,0,255" gives {1,0,0,1}.
			color[i] = float.Parse(array[i]) / 255f;
		}
		return color;
	}
	
	public static float[] ParseStringToColorRGB(string rgba)
	{
		// The literal "null" returns null, so callers can leave that colour of a material
		// unchanged.
		if(rgba.Equals("null")){
			return null;
		}
		string[] array = rgba.Split(',');
		float[] color = new float[3];
		for (int i = 0; i < array.Length; i++) {
			color[i] = float.Parse(array[i]) / 255f;
		}
		return color;
	}
	
	public static List<string[]> ParseStringToCarColors(string rgba)
	{
		// Each line describes one material as three '-'-separated fields: a material name
		// fragment, a main colour and a reflect colour, indexed 0, 1 and 2 by the recolour
		// methods.
		string[] array = rgba.Split('\n');
		List<string[]> colors = new List<string[]>();
		for (int i = 0; i < array.Length; i++) {
			colors.Add( array[i].Split('-'));
		}
		return colors;
	}
	
	public static void ChangeCarHighModelColor(GameObject car, DyCarInfo dyCarInfo, string[] colors, int index)
	{
		List<string[]> cc = Tools.ParseStringToCarColors(colors[index]);
		Transform[] ts = car.GetComponentsInChildren<Transform>();
		Transform root = null;
		// The loop keeps the last transform named "cheshen". If there is none, root stays null and
		// the renderer access below throws.
		foreach(Transform trans in ts){
			if(trans.name.Equals("cheshen")){
				root = trans;
			}
		}
		Material[] materials = root.renderer.materials;
		for (int i = 0; i < cc.Count; i++) {
			foreach(Material mat in materials){
				// One entry can recolour several materials, because matching is by substring of
				// the material name.
				if(mat.name.Contains(cc[i][0])){
					float[] color = Tools.ParseStringToColorRGB(cc[i][1]);
					float[] ligt = Tools.ParseStringToColorRGB(cc[i][2]);
					if(color != null) mat.SetColor("_Color",new Color(color[0], color[1], color[2]));
					if(ligt != null) mat.SetColor("_ReflectColor",new Color(ligt[0], ligt[1], ligt[2]));
				}
			}
		}
		// The chosen colour index is saved only when it differs from the stored one, so reapplying
		// the same colour does not write to LocalDataService.
		if(dyCarInfo != null && dyCarInfo.color != index){
			dyCarInfo.color = index;
			LocalDataService.UpdateDyCar(dyCarInfo);
		}
	}
	
	/// <summary>
	/// Same recolouring as ChangeCarHighModelColor, but nothing is saved, so it only changes the
	/// scene.
	/// </summary>
	public static void ChangeCarLowModelColor(GameObject car, DyCarInfo dyCarInfo, string[] colors, int index)
	{
		List<string[]> cc = Tools.ParseStringToCarColors(colors[index]);
		Transform[] ts = car.GetComponentsInChildren<Transform>();
		Transform root = null;
		foreach(Transform trans in ts){
			if(trans.name.Equals("cheshen")){
				root = trans;
			}
		}
		Material[] materials = root.renderer.materials;
		for (int i = 0; i < cc.Count; i++) {
			foreach(Material mat in materials){
				if(mat.name.Contains(cc[i][0])){
					float[] color = Tools.ParseStringToColorRGB(cc[i][1]);
					float[] ligt = Tools.ParseStringToColorRGB(cc[i][2]);
					if(color != null) mat.SetColor("_Color",new Color(color[0], color[1], color[2]));
					if(ligt != null) mat.SetColor("_ReflectColor",new Color(ligt[0], ligt[1], ligt[2]));
				}
			}
		}
	}
	
	public static void SaveCarColorAndLight(CarBase car)
	{
		Transform[] ts = car.GetComponentsInChildren<Transform>();
		Transform root = null;
		foreach(Transform trans in ts){
			if(trans.name.Equals("cheshen")){
				root = trans;
			}
		}
		Material[] materials = root.renderer.materials;
		for (int i = 0; i < materials.Length; i++) {
			// Colours are appended to car.carColors in material order without clearing the list
			// first, so calling this twice duplicates the entries. Light materials also store
			// their main texture.
			if(materials[i].name.Contains("cheshen") || materials[i].name.Contains("boli")){
				car.carColors.Add(materials[i].GetColor("_Color"));
			}else if(materials[i].name.Contains("chedeng")){
				car.carColors.Add(materials[i].GetColor("_Color"));
				car.carLight = materials[i].mainTexture;
			}
		}
	}
	
	public static void ChangeCarShader(CarBase car)
	{
		Transform[] ts = car.GetComponentsInChildren<Transform>();
		Transform root = null;
		foreach(Transform trans in ts){
			if(trans.name.Equals("cheshen")){
				root = trans;
			}
		}
		Material[] materials = root.renderer.materials;
		// Only materials that use the reflective specular shader are switched to the reflective
		// diffuse one; all other shaders stay as they are.
		Shader diffuseShader = Shader.Find("Reflective/Diffuse");
		for (int i = 0; i < materials.Length; i++) {
			if(materials[i].shader.name.Equals("Reflective/Specular")){
				materials[i].shader = diffuseShader;
			}
		}
	}
	
	public static string[] ParseEnemyInfo(string info)
	{
		// Fewer than three '-' parts leave the later slots null. More than three throw on
		// results[i].
		string[] array = info.Split('-');
		string[] results = new string[3];
		for (int i = 0; i < array.Length; i++) {
			results[i] = array[i];
		}
		return results;
	}
	
	public static DyRoleInfo RoleLevelUp(StRoleInfo stRole, DyRoleInfo dyRole, int level)
	{
		// Adds one stat gain per level above dyRole.level up to level. Every row of statGains sums to
		// 4, so each level gives 4 points. Type "3" picks a random row, and any other type must
		// parse to 0, 1 or 2 to select a fixed row. For example, "0" gives at+2, ash+1, ap+1.
		for (int i = dyRole.level + 1; i <= level; i++) {
			if(stRole.type.Equals("3")){
				int index = UnityEngine.Random.Range(0, 3);
				dyRole.ap += statGains[index][0];
				dyRole.at += statGains[index][1];
				dyRole.ash += statGains[index][2];
			}else{
				dyRole.at += statGains[int.Parse(stRole.type)][0];
				dyRole.ash += statGains[int.Parse(stRole.type)][1];
				dyRole.ap += statGains[int.Parse(stRole.type)][2];
			}
		}
		return dyRole;
	}
	
	
	public static void RoleChangeToEXP(int exp, int expPlus, int level, DyRoleInfo dyRole)
	{
		// Levels up while the total is strictly above the current threshold; a total exactly equal
		// to it does not level. With exp 400, expPlus 100 at level 10: 500>470, so 30 carries to
		// level 11. 30 is not above 6725, so the recursion stops there.
		int sumExp = exp + expPlus;
		if(sumExp - CalcRoleExp(level) > 0){
			sumExp -= CalcRoleExp(level);
			level ++;
			// Each level gained adds seed according to the role's colour grade; any other grade
			// adds none.
			if(dyRole.color == "C"){
				dyRole.seed += 3;
			}else if(dyRole.color == "B"){
				dyRole.seed += 5;
			}else if(dyRole.color == "A"){
				dyRole.seed += 6;
			}else if(dyRole.color == "S"){
				dyRole.seed += 8;
			}
			RoleChangeToEXP(0, sumExp, level, dyRole);
		}else{
			dyRole.exp = sumExp;
			StRoleInfo stRole = LocalDataService.GetStRoleById(dyRole.id);
			// dyRole.level still holds the starting level here, so RoleLevelUp grants stats for
			// every level gained in one pass before the new level is set.
			dyRole = RoleLevelUp(stRole, dyRole, level);
			dyRole.level = level;
			LocalDataService.UpdateDyRole(dyRole);
		}
	}
	
	/// <summary>
	/// 解析开箱子获取的物品
	/// </summary>
	/// <param name="kind">Kind.</param>
	/// <param name="type">Type.</param>
	public static void ParseOpenBox(int kind, string type)
	{
		switch (kind) {
		case 0:
			component = LocalDataService.GetComponentInfosByType(type);
			// Random.Range with int bounds excludes the upper bound, so any index of the array can
			// be picked. An empty array makes the indexing throw. Kinds other than 0 and 1 leave
			// dyPropId unchanged.
			dyPropId = component[UnityEngine.Random.Range(0, component.Length)].id;
			break;
		case 1:
			component = LocalDataService.GetAllSoulCInfosByType(type);
			dyPropId = component[UnityEngine.Random.Range(0, component.Length)].id - 12;
			break;
		}
	}
	
	/// <summary>
	/// 去重关卡奖励id
	/// </summary>
	/// <param name="rewards">Rewards.</param>
	public static List<int> RemoveRepeatReward(int[] rewards)
	{
		List<int> list = new List<int>();
		// Only the first five rewards are read, and the array must have at least five. First
		// occurrences keep their order: {3,3,7,1,7} gives [3,7,1].
		for (int i = 0; i < 5; i++) {
			if(!list.Contains(rewards[i])){
				list.Add(rewards[i]);
			}
		}
		return list;
	}
}
