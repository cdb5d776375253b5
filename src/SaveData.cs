/*
 * Saves and loads the game's progress and settings as one binary object graph in a single file.
 * SaveData decides what goes into the file: GetObjectData writes each field under a string key,
 * and the matching constructor reads the same keys back, so the two lists must stay in step.
 * SaveLoad runs both directions through BinaryFormatter. Both directions attach
 * VersionDeserializationBinder, which on load looks up each recorded type in the running assembly
 * and refuses types outside a short allowed set. The Save and Load overloads without a path share
 * the static currentFilePath.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using System.Linq;
using System.Reflection;
using System.Security.Permissions;
using UnityEngine;
using Rewired;

/// <summary>
/// Because the class implements ISerializable, only the keys named in GetObjectData reach the file.
/// A field added to the class without a key there and in the deserialization constructor is not
/// saved.
/// </summary>
[Serializable] public class SaveData : ISerializable
{
	/// <summary> This class is to hold all of the files to be saved. </summary>
	public int highestReachedLevel; //the current levels open

	public int selectedTheme;
	public int selectedPilot, selectedPreset;
	[HideInInspector] public int selectedPlane, slottedUpgrade1, slottedUpgrade2, selectedWeapon, secondaryWeapon;
	[HideInInspector] public int selectedWingmanType;
	[HideInInspector] public int hunterUpgrade1, hunterUpgrade2, rogueUpgrade1, rogueUpgrade2, shieldUpgrade1, shieldUpgrade2;
	/// <summary>
	/// Field initializers also run before the deserialization constructor body, but that body
	/// replaces this array with the saved one. Editing these 11 ascending values therefore changes
	/// only SaveData objects built with the parameterless constructor, not ones loaded from a file.
	/// </summary>
	public int[] xpTargets = new int[] { 0, 50, 1000, 2000, 4000, 8000, 16000, 25000, 50000, 75000, 100000 };
    /// <summary>
    /// Each of the six pilots keeps the same six values, saved under keys made of its prefix plus
    /// the field name, for example sil_level.
    /// </summary>
    public int sil_level, sil_exp, sil_Skill1Points, sil_Skill2Points, sil_Skill3Points, sil_ExtraPoints;
    public int rob_level, rob_exp, rob_Skill1Points, rob_Skill2Points, rob_Skill3Points, rob_ExtraPoints;
    public int andrea_level, andrea_exp, andrea_Skill1Points, andrea_Skill2Points, andrea_Skill3Points, andrea_ExtraPoints;
    public int hayde_level, hayde_exp, hayde_Skill1Points, hayde_Skill2Points, hayde_Skill3Points, hayde_ExtraPoints;
    public int hina_level, hina_exp, hina_Skill1Points, hina_Skill2Points, hina_Skill3Points, hina_ExtraPoints;
    public int eva_level, eva_exp, eva_Skill1Points, eva_Skill2Points, eva_Skill3Points, eva_ExtraPoints;
    [HideInInspector] public bool decal01Unlocked; //unlocks you can't get from elsewhere
    public int currency;
    [HideInInspector] public Mission[] missions; //save the missions
    [HideInInspector] public PlaneStats[] defaultStats;
    [HideInInspector] public List<PlaneStats> planeStats; //save all the stats about every plane
    [HideInInspector] public WeaponLoader weaponBaseStats;
    [HideInInspector] public SettingsData settings;
    [HideInInspector] public UnlockContent unlocks;
	[HideInInspector] public Currency wallet;

	// crafting stuff
    [HideInInspector] public List<Blueprint> blueprints;
	[HideInInspector] public int[,] buildBonuses;

	//plane building stuff
	[HideInInspector] public List<PlanePart> parts;
	[HideInInspector] public List<Skin> unusedSkins;
	[HideInInspector] public CustomGamesStats stats;
	
	public Medals[] medals;

	public Localization language;

	public CustomData selectedEnemies;

	/// <summary>
	/// Used for a fresh save and by Save when it is given null; the array and list fields other
	/// than xpTargets stay null.
	/// </summary>
	public SaveData(){}//constructor

	/// <summary>
	/// BinaryFormatter calls this on load instead of the parameterless constructor.
	/// SerializationInfo.GetValue throws SerializationException for a missing name, so each name
	/// read here must have been written by GetObjectData, and a file lacking any one key fails to
	/// load as a whole.
	/// </summary>
	public SaveData(SerializationInfo info, StreamingContext context){//deserialization constructor
		//make sure each one is set to the proper value
		highestReachedLevel = (int)info.GetValue("highestReachedLevel", typeof(int));
		selectedTheme = (int)info.GetValue ("selectedTheme", typeof(int));
		selectedPilot = (int)info.GetValue("selectedPilot", typeof(int));
		selectedPreset = (int)info.GetValue("selectedPreset", typeof(int));
		selectedPlane = (int)info.GetValue("selectedPlane", typeof(int));
		selectedWeapon = (int)info.GetValue("selectedWeapon", typeof(int));
		secondaryWeapon = (int)info.GetValue("secondaryWeapon", typeof(int));
		selectedWingmanType = (int)info.GetValue("selectedWingmanType", typeof(int));
		slottedUpgrade1 = (int)info.GetValue("slottedUpgrade1", typeof(int));
		slottedUpgrade2 = (int)info.GetValue("slottedUpgrade2", typeof(int));
		hunterUpgrade1 = (int)info.GetValue("hunterUpgrade1", typeof(int));
		hunterUpgrade2 = (int)info.GetValue("hunterUpgrade2", typeof(int));
		rogueUpgrade1 = (int)info.GetValue("rogueUpgrade1", typeof(int));
		rogueUpgrade2 = (int)info.GetValue("rogueUpgrade2", typeof(int));
		shieldUpgrade1 = (int)info.GetValue("shieldUpgrade1", typeof(int));
		shieldUpgrade2 = (int)info.GetValue("shieldUpgrade2", typeof(int));
		xpTargets = (int[])info.GetValue("xpTargets", typeof(int[]));
		// Eisenwolf
		sil_level = (int)info.GetValue("sil_level", typeof(int));
		sil_exp = (int)info.GetValue("sil_exp", typeof(int));
		sil_Skill1Points = (int)info.GetValue("sil_Skill1Points", typeof(int));
		sil_Skill2Points = (int)info.GetValue("sil_Skill2Points", typeof(int));
		sil_Skill3Points = (int)info.GetValue("sil_Skill3Points", typeof(int));
		sil_ExtraPoints = (int)info.GetValue("sil_ExtraPoints", typeof(int));
		// Oaks
		rob_level = (int)info.GetValue("rob_level", typeof(int));
		rob_exp = (int)info.GetValue("rob_exp", typeof(int));
		rob_Skill1Points = (int)info.GetValue("rob_Skill1Points", typeof(int));
		rob_Skill2Points = (int)info.GetValue("rob_Skill2Points", typeof(int));
		rob_Skill3Points = (int)info.GetValue("rob_Skill3Points", typeof(int));
		rob_ExtraPoints = (int)info.GetValue("rob_ExtraPoints", typeof(int));
		// Andrea
		andrea_level = (int)info.GetValue("andrea_level", typeof(int));
		andrea_exp = (int)info.GetValue("andrea_exp", typeof(int));
		andrea_Skill1Points = (int)info.GetValue("andrea_Skill1Points", typeof(int));
		andrea_Skill2Points = (int)info.GetValue("andrea_Skill2Points", typeof(int));
		andrea_Skill3Points = (int)info.GetValue("andrea_Skill3Points", typeof(int));
		andrea_ExtraPoints = (int)info.GetValue("andrea_ExtraPoints", typeof(int));
		// Hayde
		hayde_level = (int)info.GetValue("hayde_level", typeof(int));
		hayde_exp = (int)info.GetValue("hayde_exp", typeof(int));
		hayde_Skill1Points = (int)info.GetValue("hayde_Skill1Points", typeof(int));
		hayde_Skill2Points = (int)info.GetValue("hayde_Skill2Points", typeof(int));
		hayde_Skill3Points = (int)info.GetValue("hayde_Skill3Points", typeof(int));
		hayde_ExtraPoints = (int)info.GetValue("hayde_ExtraPoints", typeof(int));
		// Hina
		hina_level = (int)info.GetValue("hina_level", typeof(int));
		hina_exp = (int)info.GetValue("hina_exp", typeof(int));
		hina_Skill1Points = (int)info.GetValue("hina_Skill1Points", typeof(int));
		hina_Skill2Points = (int)info.GetValue("hina_Skill2Points", typeof(int));
		hina_Skill3Points = (int)info.GetValue("hina_Skill3Points", typeof(int));
		hina_ExtraPoints = (int)info.GetValue("hina_ExtraPoints", typeof(int));
		// Eva
		eva_level = (int)info.GetValue("eva_level", typeof(int));
		eva_exp = (int)info.GetValue("eva_exp", typeof(int));
		eva_Skill1Points = (int)info.GetValue("eva_Skill1Points", typeof(int));
		eva_Skill2Points = (int)info.GetValue("eva_Skill2Points", typeof(int));
		eva_Skill3Points = (int)info.GetValue("eva_Skill3Points", typeof(int));
		eva_ExtraPoints = (int)info.GetValue("eva_ExtraPoints", typeof(int));
		missions = (Mission[])info.GetValue("missions", typeof(Mission[]));
		defaultStats = (PlaneStats[])info.GetValue("defaultStats", typeof(PlaneStats[]));
		planeStats = (List<PlaneStats>)info.GetValue("planeStats", typeof(List<PlaneStats>));
		weaponBaseStats = (WeaponLoader)info.GetValue("weaponBaseStats", typeof(WeaponLoader));
		settings = (SettingsData)info.GetValue("settings", typeof(SettingsData));
		unlocks = (UnlockContent)info.GetValue("unlocks", typeof(UnlockContent));
		// The key "currency" holds the wallet object, not the int field currency, which is neither
		// written nor read; GetObjectData uses the same key, so both sides must change together.
		wallet = (Currency)info.GetValue("currency", typeof(Currency));
		blueprints = (List<Blueprint>)info.GetValue("blueprints", typeof(List<Blueprint>));
		buildBonuses = (int[,])info.GetValue("buildBonuses", typeof(int[,]));
		parts = (List<PlanePart>)info.GetValue("parts", typeof(List<PlanePart>));
		unusedSkins = (List<Skin>)info.GetValue("unusedSkins", typeof(List<Skin>));
		stats = (CustomGamesStats)info.GetValue("stats", typeof(CustomGamesStats));
		medals = (Medals[])info.GetValue("medals", typeof(Medals[]));
		language = (Localization)info.GetValue("language", typeof(Localization));
		selectedEnemies = (CustomData)info.GetValue("selectedEnemies", typeof(CustomData));
	}

	/// <summary>
	/// BinaryFormatter calls this on save. GetValue looks values up by name, so the order of the
	/// AddValue calls does not matter, but each name must be unique, since AddValue throws
	/// SerializationException on a duplicate.
	/// </summary>
	public void GetObjectData(SerializationInfo info, StreamingContext context){//serialization function
		//make sure to add each value to be saved to the info...use something simple
		info.AddValue("highestReachedLevel", highestReachedLevel);
		info.AddValue("selectedTheme", selectedTheme);
		info.AddValue("selectedPilot", selectedPilot);
		info.AddValue("selectedPreset", selectedPreset);
		info.AddValue("selectedPlane", selectedPlane);
		info.AddValue("selectedWeapon", selectedWeapon);
		info.AddValue("secondaryWeapon", secondaryWeapon);
		info.AddValue("selectedWingmanType", selectedWingmanType);
		info.AddValue("slottedUpgrade1", slottedUpgrade1);
		info.AddValue("slottedUpgrade2", slottedUpgrade2);
		info.AddValue("hunterUpgrade1", hunterUpgrade1);
		info.AddValue("hunterUpgrade2", hunterUpgrade2);
		info.AddValue("rogueUpgrade1", rogueUpgrade1);
		info.AddValue("rogueUpgrade2", rogueUpgrade2);
		info.AddValue("shieldUpgrade1", shieldUpgrade1);
		info.AddValue("shieldUpgrade2", shieldUpgrade2);
		info.AddValue("xpTargets", xpTargets);
		// Eisenwolf
		info.AddValue("sil_level", sil_level);
		info.AddValue("sil_exp", sil_exp);
		info.AddValue("sil_Skill1Points", sil_Skill1Points);
		info.AddValue("sil_Skill2Points", sil_Skill2Points);
		info.AddValue("sil_Skill3Points", sil_Skill3Points);
		info.AddValue("sil_ExtraPoints", sil_ExtraPoints);
		// Oaks
		info.AddValue("rob_level", rob_level);
		info.AddValue("rob_exp", rob_exp);
		info.AddValue("rob_Skill1Points", rob_Skill1Points);
		info.AddValue("rob_Skill2Points", rob_Skill2Points);
		info.AddValue("rob_Skill3Points", rob_Skill3Points);
		info.AddValue("rob_ExtraPoints", rob_ExtraPoints);
		// Andrea
		info.AddValue("andrea_level", andrea_level);
		info.AddValue("andrea_exp", andrea_exp);
		info.AddValue("andrea_Skill1Points", andrea_Skill1Points);
		info.AddValue("andrea_Skill2Points", andrea_Skill2Points);
		info.AddValue("andrea_Skill3Points", andrea_Skill3Points);
		info.AddValue("andrea_ExtraPoints", andrea_ExtraPoints);
		// Hayde
		info.AddValue("hayde_level", hayde_level);
		info.AddValue("hayde_exp", hayde_exp);
		info.AddValue("hayde_Skill1Points", hayde_Skill1Points);
		info.AddValue("hayde_Skill2Points", hayde_Skill2Points);
		info.AddValue("hayde_Skill3Points", hayde_Skill3Points);
		info.AddValue("hayde_ExtraPoints", hayde_ExtraPoints);
		// Hina
		info.AddValue("hina_level", hina_level);
		info.AddValue("hina_exp", hina_exp);
		info.AddValue("hina_Skill1Points", hina_Skill1Points);
		info.AddValue("hina_Skill2Points", hina_Skill2Points);
		info.AddValue("hina_Skill3Points", hina_Skill3Points);
		info.AddValue("hina_ExtraPoints", hina_ExtraPoints);
		// Eva
		info.AddValue("eva_level", eva_level);
		info.AddValue("eva_exp", eva_exp);
		info.AddValue("eva_Skill1Points", eva_Skill1Points);
		info.AddValue("eva_Skill2Points", eva_Skill2Points);
		info.AddValue("eva_Skill3Points", eva_Skill3Points);
		info.AddValue("eva_ExtraPoints", eva_ExtraPoints);
		// Object values from here on are serialized by the formatter in turn, so their types must
		// themselves be serializable and, on load, must pass the binder's allowed-type check.
		info.AddValue("missions", missions);
		info.AddValue("defaultStats", defaultStats);
		info.AddValue("planeStats", planeStats);
		info.AddValue("weaponBaseStats", weaponBaseStats);
		info.AddValue("settings", settings);
		info.AddValue("unlocks", unlocks);
		info.AddValue("currency", wallet);
		info.AddValue("blueprints", blueprints);
		info.AddValue("buildBonuses", buildBonuses);
		info.AddValue("parts", parts);
		info.AddValue("unusedSkins", unusedSkins);
		info.AddValue("stats", stats);
		info.AddValue("medals", medals);
		info.AddValue("language", language);
		info.AddValue("selectedEnemies", selectedEnemies);
	}
}
/// <summary>
/// Apart from currentFilePath, which points at SaveData.kgs one folder above Application.dataPath,
/// the class keeps no state; the overloads without a path both use that file, so a Save followed by
/// a Load reads back what was written.
/// </summary>
public static class SaveLoad 
{
	/// <summary> Handles the saving, loading, and serializing of SaveData </summary>
	[HideInInspector] public static string currentFilePath = Application.dataPath + "/../" + "SaveData.kgs";



	/// <summary> Function to save data to a file path </summary>
	public static void Save(string filePath, SaveData myData)
	{
		SaveData dataIn;
		// A null argument still produces a file, holding a fresh SaveData with default values.
		if(myData == null)
			dataIn = new SaveData();
		else
			dataIn = myData;
		//now that we're sure that we have a valid SaveData, let's crack it open and serialize it!
		Stream stream = File.Create(filePath);
		BinaryFormatter bFormatter = new BinaryFormatter();
		// The binder does not override BindToName, so it leaves the type names that Save writes
		// unchanged and acts only when loading.
		bFormatter.Binder = new VersionDeserializationBinder();
		bFormatter.Serialize(stream, dataIn);
		stream.Close(); //cleanup our stream to secure information and free resources
	}

	/// <summary> Overloads to Save().  Allows for save and load function clarity. </summary>
	public static void Save(SaveData myData)
	{
		Save(currentFilePath, myData);
	}

	/// <summary> Load function </summary>
	public static SaveData Load()
	{
		return Load(currentFilePath);
	}

	/// <summary> Actual load function which handles the reading and deserializing </summary>
	public static SaveData Load(string filePath)
	{
		// Both branches read the file the same way; they differ only in whether it must be written
		// first.
		if(File.Exists(filePath))
		{
			//if the file exists, read it in!
			SaveData result = new SaveData();
			Stream stream = File.Open(filePath, FileMode.Open);
			BinaryFormatter bFormatter = new BinaryFormatter();
			bFormatter.Binder = new VersionDeserializationBinder();
			// The cast holds only if the root object is a SaveData; any type the binder rejects
			// aborts the whole load with SerializationException.
			result = (SaveData)bFormatter.Deserialize(stream);
			stream.Close(); //cleanup our stream to secure information and free resources
			return result;
		}
		else{
		//that actual file doesn't exist, so write the current data first and read it back
			SaveDataManager.i.SaveData();
			// SaveDataManager.i must exist here. Its SaveData call writes the manager's current
			// data through Save(SaveData), which targets currentFilePath; the read below opens
			// filePath, which is that same file when this is reached from Load().
			SaveData result = new SaveData(); 
			Stream stream = File.Open(filePath, FileMode.Open);
			BinaryFormatter bFormatter = new BinaryFormatter();
			bFormatter.Binder = new VersionDeserializationBinder();
			result = (SaveData)bFormatter.Deserialize(stream);
			stream.Close();
			return result;
		}
	}
}
/// <summary>
/// On load, looks up each type name in the running assembly and rejects anything outside a short
/// list of allowed assemblies and namespaces.
/// </summary>
public sealed class VersionDeserializationBinder : SerializationBinder 
{ 
    /// <summary> This class is to connect our save and load functions with the customized SerializationInfo functions </summary> 
    public VersionDeserializationBinder() : base() { }

	/// <summary>
	/// Example: for List&lt;PlaneStats&gt; the first lookup fails, because List`1 lives in the core
	/// library and not in the running assembly, so the second lookup uses the recorded assembly and
	/// finds it. A game type such as SaveData is found on the first try even if the file names an
	/// assembly with a different version. With an empty name the method returns null, which leaves
	/// the lookup to the formatter's default.
	/// </summary>
	public override Type BindToType( string assemblyName, string typeName )
	{
		//not using assemblyName because of all we really care about is the finding the correct version of typeName
		if ( !string.IsNullOrEmpty(assemblyName) && !string.IsNullOrEmpty(typeName) )
		{
			Type typeToDeserialize = null;
			// Keeps the recorded name, because assemblyName is reassigned on the next step and the
			// fallback lookup still needs the original.
			string requestedAssembly = assemblyName;

			// resolve the type name against the currently running assembly
			assemblyName = Assembly.GetExecutingAssembly().FullName;
			// The following line of code returns the type.
			typeToDeserialize = Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));
			if (typeToDeserialize == null)
				typeToDeserialize = Type.GetType(String.Format("{0}, {1}", typeName, requestedAssembly));

			// A name that resolves to nothing and a resolved but disallowed type both throw, which
			// ends the whole Deserialize call.
			if (typeToDeserialize == null || !IsAllowedType(typeToDeserialize))
				throw new SerializationException("Unexpected type in save data: " + typeName);

			return typeToDeserialize;
		} else
			return null;
	}

	private static bool IsAllowedType(Type type)
	{
		// Arrays, pointers and by-ref types are judged by their element type, so int[,] passes
		// because Int32 is in namespace System.
		if (type.HasElementType)
			return IsAllowedType(type.GetElementType());
		// A closed generic such as List<PlaneStats> passes only if every type argument and the
		// open definition List`1 pass; the open definition then reaches the assembly checks below.
		if (type.IsGenericType && !type.IsGenericTypeDefinition)
		{
			foreach (Type argument in type.GetGenericArguments())
				if (!IsAllowedType(argument))
					return false;
			return IsAllowedType(type.GetGenericTypeDefinition());
		}
		// Delegate types live in namespace System and would otherwise pass the namespace test
		// below, so they are refused here. DelegateSerializationHolder is refused by name.
		if (typeof(Delegate).IsAssignableFrom(type) || type.FullName == "System.DelegateSerializationHolder")
			return false;
		Assembly assembly = type.Assembly;
		// Every type from the game's own assembly and from the assembly that defines Vector3
		// passes.
		if (assembly == Assembly.GetExecutingAssembly() || assembly == typeof(Vector3).Assembly)
			return true;
		// From the core library only these three namespaces pass: System.Int32 and
		// System.Collections.Generic.List`1 pass, while a type in System.IO does not.
		return assembly == typeof(object).Assembly
			&& (type.Namespace == "System" || type.Namespace == "System.Collections" || type.Namespace == "System.Collections.Generic");
	}
} 
