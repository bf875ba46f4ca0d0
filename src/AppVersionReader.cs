/*
 * Reads the app version from the database once and exposes it as a static AppVersion. Init runs
 * InitAppVersion only while versionSet is false. InitAppVersion hands ReadAppVersion to
 * DBBase.ConnectToDB as a callback, and ReadAppVersion builds Version from the four columns of the
 * first row of savegamesnippet.
 */
using System.Collections.Generic;
using System.Data;


public static class AppVersionReader {
    public static AppVersion Version { get; private set; }

    private static bool versionSet = false;

    public static void Init() {
        if (!versionSet) {
            InitAppVersion();
            // The flag is set only after InitAppVersion returns, so an exception there leaves it
            // false and the next Init tries again.
            versionSet = true;
        }
    }

    private static void InitAppVersion() {
        List<System.Action> _ca = new () {
            ReadAppVersion
        };

        DBBase.ConnectToDB(_ca, DBType.dbUse);        
    }

    private static void ReadAppVersion() {
        using IDbCommand _cmd = DBBase.dbconn.CreateCommand();
        DBBase.dbcmd = _cmd;
        
        
        using System.Data.DataTable result = DBBase.Fill((DBBase.dbconn as System.Data.Common.DbConnection)!,
                                    "SELECT MajorVersion, MinorVersion, RevisionNumber, BuildNumber FROM savegamesnippet;", null);

        int _majorVersion = System.Convert.ToInt32(result.Rows[0][0]);
        int _minorVersion = System.Convert.ToInt32(result.Rows[0][1]);
        int _revisionNumber = System.Convert.ToInt32(result.Rows[0][2]);
        int _buildNumber = System.Convert.ToInt32(result.Rows[0][3]);

        Version = new AppVersion(_majorVersion, _minorVersion, _revisionNumber, _buildNumber);
    }
}
