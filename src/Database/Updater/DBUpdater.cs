/*
 * Migrates a SQLite database from one version to a newer one. The static factories build an
 * UpdaterGraph from the start version, filtered by target flags, and hand out an updater only if
 * the requested version is reachable. PerformUpdate copies the target database to a temporary
 * path. It runs each updater type on the graph's path in order against that copy, then writes the
 * build number and runs an integrity check. Only after all of that does it swap the copy in place
 * of the original. Results travel through callbacks because every step is an enumerator that
 * yields to the caller's coroutine runner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using Object = UnityEngine.Object;

namespace Database.Updater
{
    public class DBUpdater
    {
        public readonly UpdaterTargetFlags Target;
        public readonly int FromVersion;
        public readonly int ToVersion;

        private readonly string TargetDB;
        /// <summary>
        /// Build number written into the database after a successful update; it can differ from
        /// ToVersion.
        /// </summary>
        private int setVersion;

        private UpdaterGraph graph;

        private DBUpdater(int fromVersion, int toVersion, int setVersion, UpdaterTargetFlags target, string targetDB)
        {
            FromVersion = fromVersion;
            ToVersion = toVersion;
            this.setVersion = setVersion;
            Target = target;
            TargetDB = targetDB;
        }

        public static UpdaterCreateResult TryMakeBaseDBUpdater(int fromVersion, int toVersion, out DBUpdater outUpdater)
        {
            // With no explicit set version, the stored build number is simply the target version.
            return TryMakeBaseDBUpdater(fromVersion, toVersion, toVersion, out outUpdater);
        }

        public static UpdaterCreateResult TryMakeBaseDBUpdater(int fromVersion, int toVersion, int setVersion,
            out DBUpdater outUpdater)
        {
            return TryMakeUpdater(fromVersion, toVersion, setVersion,
                UpdaterTargetFlags.BaseDB, DBBase.GetBaseDBPath(), out outUpdater);
        }

        public static UpdaterCreateResult TryMakeSaveGameUpdater(int fromVersion, int toVersion, int setVersion,
            string dbPath, out DBUpdater outUpdater)
        {
            return TryMakeUpdater(fromVersion, toVersion, setVersion,
                UpdaterTargetFlags.SaveFile, dbPath, out outUpdater);
        }

        private static UpdaterCreateResult TryMakeUpdater(int fromVersion, int toVersion, int setVersion,
            UpdaterTargetFlags allowedUpdaters, string targetDB,
            out DBUpdater outUpdater)
        {
            // An equal or older target, for example from 5 to 5, needs no work, so no updater is
            // created.
            if (fromVersion >= toVersion)
            {
                outUpdater = null;
                return UpdaterCreateResult.NotNeeded;
            }

            outUpdater = new DBUpdater(fromVersion, toVersion, setVersion, allowedUpdaters, targetDB);
            // The graph is written straight into the new instance's field. A failed build or an
            // unreachable target discards the instance.
            if (UpdaterGraph.TryMakeGraph(fromVersion, allowedUpdaters, out outUpdater.graph))
            {
                if (outUpdater.graph.CanUpdateTo(toVersion))
                {
                    return UpdaterCreateResult.Success;
                }
                outUpdater = null;
                return UpdaterCreateResult.CannotUpdate;
            }
            outUpdater = null;
            return UpdaterCreateResult.CannotUpdate;
        }

        public bool CanUpdateTo(int version)
        {
            return graph.CanUpdateTo(version);
        }

        public IEnumerator PerformUpdate(Action<bool> setSuccessFunction)
        {
            // Yielding the nested enumerator lets the caller's coroutine step through the whole
            // update.
            yield return PerformUpdate(ToVersion, setSuccessFunction);
        }

        public IEnumerator PerformUpdate(int toVersion, Action<bool> setSuccessFunction)
        {
            bool success = false;

            // Shares the captured success flag. A failed version write still lets the integrity
            // check run, but either failure blocks the replacement.
            IEnumerator FinishUpdate()
            {
                yield return SetVersionNumber(result => success &= result, setVersion);
                yield return VerifyIntegrity(result => success &= result);

                if (success)
                    ReplaceDBWithUpdated();
            }

            // With nothing to migrate, the copy is still made and re-stamped with setVersion. For
            // example, FromVersion 7 with toVersion 7 only rewrites the build number.
            if (FromVersion >= toVersion)
            {
                success = true;
                CreateTemporaryDB();
                yield return FinishUpdate();
            }
            else if (CanUpdateTo(toVersion))
            {
                CreateTemporaryDB();
                success = true;
                // Each queued type is instantiated by its parameterless constructor and must
                // derive from DBUpdaterBase.
                Queue<Type> updatersToDo = graph.GetUpdatePath(toVersion);
                while (updatersToDo.TryDequeue(out Type it))
                {
                    DBUpdaterBase updater = (DBUpdaterBase) Activator.CreateInstance(it);
                    yield return updater.Update();
                    // The first failing step ends the chain. Later updaters never run, and the
                    // temporary copy is deleted below.
                    if (!updater.Success.Value)
                    {
                        success = false;
                        break;
                    }
                }

                if (success)
                {
                    yield return FinishUpdate();
                }

                updatersToDo = null;
            }
            else
                success = false;

            // Any failure leaves the original database untouched and removes the partial temporary
            // copy.
            if (!success)
            {
                DeleteTemporaryDB();
            }

            // The callback fires exactly once per call, after all other work.
            setSuccessFunction.Invoke(success);
        }

        /// <summary>
        /// Subclasses only supply query actions. Update runs them as one batch on the temporary
        /// update database and stores the outcome in Success.
        /// </summary>
        public abstract class DBUpdaterBase
        {
            public bool? Success { get; private set; }

            public IEnumerator Update()
            {
                List<Action> queries = new List<Action>();
                AddQueries(queries);

                yield return DBBase.ExecuteQuery(queries, DBType.dbTempUpdate, s => Success = s);
            }

            protected abstract void AddQueries(List<Action> queries);
        }

        [Flags]
        public enum UpdaterTargetFlags
        {
            /// <summary>
            /// Values are bit flags, so targets combine. For example, BaseDB | SaveFile equals 3.
            /// </summary>
            BaseDB = 1 << 0,
            SaveFile = 1 << 1,
            Testing = 1 << 2,
        }

        /// <summary>
        /// AllowMultiple permits one updater class to carry several version-step attributes.
        /// </summary>
        [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
        public sealed class DBUpdaterAttribute : Attribute
        {
            public int FromVersion { get; }
            public int ToVersion { get; }
            public UpdaterTargetFlags Targets { get; }

            public DBUpdaterAttribute(int fromVersion, int toVersion, UpdaterTargetFlags targets)
            {
                FromVersion = fromVersion;
                ToVersion = toVersion;
                Targets = targets;
            }
        }

        public enum UpdaterCreateResult
        {
            Success,
            NotNeeded,
            CannotUpdate,
        }

        private IEnumerator VerifyIntegrity(Action<bool> setSuccessFunction)
        {
            bool checkResult = false;
            bool querySuccess = false;

            List<Action> queries = new List<Action>()
            {
                () =>
                {
                    using System.Data.DataTable pragmaResult = DBBase.Fill(DBBase.dbconn as DbConnection, "PRAGMA integrity_check;");
                    checkResult = Convert.ToString(pragmaResult.Rows[0][0]) == "ok";
                },
            };

            yield return DBBase.ExecuteQuery(queries, DBType.dbTempUpdate, (s) => querySuccess = s);
            // Both the query run and the check result must pass.
            setSuccessFunction.Invoke(querySuccess && checkResult);
        }

        private void CreateTemporaryDB()
        {
            DBBase.CopyDBToTemporaryUpdatePath(TargetDB);
        }

        private IEnumerator SetVersionNumber(Action<bool> setSuccessFunction, int setVersion)
        {
            bool querySuccess = false;

            List<Action> queries = new List<Action>()
            {
                () =>
                {
                    using IDbCommand cmd = DBBase.dbconn.CreateCommand();
                    // The shared command field is pointed at this command, which is disposed when
                    // the action ends.
                    DBBase.dbcmd = cmd;

                    // The version is an int, so interpolating it cannot alter the statement's
                    // shape.
                    DBBase.dbcmd.CommandText = $"UPDATE savegamesnippet SET BuildNumber = {setVersion};";

                    DBBase.dbcmd.ExecuteNonQuery();
                }
            };

            yield return DBBase.ExecuteQuery(queries, DBType.dbTempUpdate, s => querySuccess = s);
            setSuccessFunction.Invoke(querySuccess);
        }

        private void ReplaceDBWithUpdated()
        {
            // Called only after every step and the integrity check have succeeded.
            DBBase.ReplaceDBWithTemporaryUpdateDB(TargetDB);
        }

        private void DeleteTemporaryDB()
        {
            // Deletes the temporary update copy; a missing file is ignored.
            if (File.Exists(DBBase.GetTemporaryUpdateDBPath()))
                File.Delete(DBBase.GetTemporaryUpdateDBPath());
        }

        [Serializable]
        public enum UpdaterPatchResult
        {
            Success,
            AttemptedUpdateFailed,
            IncompatibleDB,
            UnknownError,
        }
    }
}
