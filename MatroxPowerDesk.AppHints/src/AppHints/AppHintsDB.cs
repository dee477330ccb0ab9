/*
 * Keeps a table of per-application hint records, keyed by application name, which is loaded from
 * and saved to the "AppHints" setting. Each record is itself a Hashtable. Every accessor wraps
 * that same table in an ApplicationSettings object rather than a copy, so edits made through a
 * returned wrapper change this database and reach storage on the next Save.
 */
namespace Matrox.PowerDesk.AppHints
{
	using System;
	using System.Collections;
	using Matrox.PowerDesk.Settings;

	public class AppHintsDB
	{
		private Hashtable mApplications = null;

		public static AppHintsDB FromReader(ISettingsReader reader)
		{
			// Returns null rather than an empty database when the reader yields no table, so
			// callers must check the result.
			Hashtable applications = (Hashtable)reader.GetSetting("AppHints");
			if (applications == null)
				return null;
			return new AppHintsDB(applications);
		}

		public AppHintsDB()
		{
			mApplications = new Hashtable();
		}

		public AppHintsDB(Hashtable applications)
		{
			if (applications == null)
				throw new ArgumentNullException("applications");
			mApplications = applications;
		}
		public void Save(ISettingsEditor editor)
		{
			editor.SetSetting("AppHints", mApplications);
		}

		/// <summary>
		/// Get the ApplicationSettings for one application identified by its appName
		/// </summary>
		public ApplicationSettings GetApplication(string appName)
		{
			// A missing name gives null; each call for a present name builds a new wrapper over
			// the same inner table.
			if(mApplications[appName] == null)
				return null;
			else
				return new ApplicationSettings((Hashtable)mApplications[appName]);
		}

		/// <summary>
		/// Get all the applications setting records
		/// </summary>
		public ApplicationSettings[] GetApplications()
		{
			ArrayList specificApplications = new ArrayList();

			// The cast requires every stored value to be a Hashtable, and the order follows
			// Hashtable enumeration, not insertion.
			foreach(Hashtable appSettings in mApplications.Values)
			{
				specificApplications.Add(new ApplicationSettings(appSettings));                
			}

			return (ApplicationSettings[])specificApplications.ToArray(typeof(ApplicationSettings));
		}

		/// <summary>
		/// Fetch all the application name
		/// </summary>
		public string[] GetApplicationsName()
		{
			ArrayList appNames = new ArrayList();

			foreach(string appName in mApplications.Keys)
			{
				appNames.Add(appName);                
			}

			return (string[])appNames.ToArray(typeof(string));
		}

		public ApplicationSettings AddApplication(string appName)
		{
			// Replaces any existing record under this name with an empty one, discarding its
			// previous hints.
			mApplications[appName] = new Hashtable();
			return new ApplicationSettings((Hashtable)mApplications[appName]);
		}

		public void DeleteApplication(string appName)
		{
			if (mApplications.ContainsKey(appName))
				mApplications.Remove(appName);
		}
	}
}
