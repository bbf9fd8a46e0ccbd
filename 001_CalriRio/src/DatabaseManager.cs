/*
 * Creates one instance of each listed database type on first use of the class and keys it by the
 * data type it holds, so callers can fetch records by data type alone. Lookups chain from
 * GetDataByPredicate to GetDatas to GetDatabase, and each step logs an error and returns null when
 * nothing is registered.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;

public static class DatabaseManager
{
	public const string DIR_DATABASES = "Databases";
	public const string DIR_DATABASES_RAW = "DatabasesRaw";

	public const bool ENCRYPTION_ENABLED = true;

	private static readonly Type[] DATABASE_TYPES =
	{
	    typeof (CardDatabase),
	    typeof (ConsumableDatabase),
	    typeof (EnemyDatabase),
	    typeof (MissionDatabase),
	    typeof (ResourceDatabase),
	    typeof (RewardDatabase),
	    typeof (ShopDatabase),
	    typeof (WorldDatabase),
        typeof (GadgetDatabase),
        typeof (IAPDatabase),
	};

	private static Dictionary<Type, object> databases = new Dictionary<Type, object>();

	static DatabaseManager ()
	{
		foreach (Type databaseType in DATABASE_TYPES) {
			object database = Activator.CreateInstance (databaseType);
			
			// The key is the first generic argument of the direct base class: IAPDatabase :
			// Database<IAPData> is stored under IAPData. Two databases with the same data type
			// would make Add throw inside the static constructor.
			Type itemType = databaseType.BaseType.GetGenericArguments () [0];
			databases.Add (itemType, database);

			// GetMethod(string) finds public methods only, and Invoke passes no arguments, so the
			// hook must be public and parameterless.
			MethodInfo postCreateFunction = database.GetType ().GetMethod ("PostDatabaseCreated");

			if (postCreateFunction != null) {
				postCreateFunction.Invoke (database, null);
			}
		}
	}

	/// <summary>
	/// The empty body is enough: calling any static member runs the static constructor first, which
	/// builds every database.
	/// </summary>
	public static void Init ()
	{

	}

	public static Database<T> GetDatabase<T> () where T:Data, new ()
	{
		if (databases.ContainsKey (typeof(T))) {
			// The cast holds because each entry was stored under its own base class's data type.
			return (Database<T>)databases [typeof(T)];
		} else {
            Debug.LogErrorFormat("DatabaseManager:GetDatabase - No database initialized with type: {0}", typeof(T));
		}

		return null;
	}

	public static List<T> GetDatas<T> () where T:Data, new ()
	{
		Database<T> database = GetDatabase<T> ();

		if (database != null) {
			return GetDatabase<T> ().datas;
		} else {
            Debug.LogErrorFormat("DatabaseManager:GetItems - No database for item type: {0}", typeof(T));
		}

		return null;
	}

	/// <summary>
	/// Get data from database using predicate method
	/// </summary>
	/// <param name="predicate">Predicate</param>
	/// <typeparam name="T">Database Data type</typeparam>
	public static T GetDataByPredicate<T> (Predicate<T> predicate) where T:Data, new ()
	{
		var datas = GetDatas<T> ();

		if (datas == null) {
            Debug.LogErrorFormat("DatabaseManager:GetItemsByPredicate - Can't find database of {0} or database has not been initiliazed.", typeof(T));
			return null;
		}

		// Find returns the first match, or null when none matches.
		return datas.Find (predicate);
	}
}
