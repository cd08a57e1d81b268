/*
 * Creates and migrates the app's local SQLite database through Android's SQLiteOpenHelper, which
 * opens it under the name "CydaTec" at version 5. The base class calls OnCreate when no database
 * exists yet, and OnCreate creates all four tables. It calls OnUpgrade when the stored version is
 * lower than DatabaseVersion. OnUpgrade then applies, in order, every step whose threshold the old
 * version still meets.
 */
using System;

using Newtonsoft.Json.Linq;
using Android.Database.Sqlite;

namespace CydaTec
{
    public class DataManagerHelper : SQLiteOpenHelper
    {
        private const string DatabaseName = "CydaTec";
        /// <summary>
        /// Raising this number makes the base helper call OnUpgrade on existing databases. Each new
        /// schema change needs both a matching oldVersion step there and the same definition in
        /// OnCreate.
        /// </summary>
        private const int DatabaseVersion = 5;

        public DataManagerHelper(Android.Content.Context context) : base(context, DatabaseName, null, DatabaseVersion)
        {

        }

        public override void OnCreate(SQLiteDatabase db)
        {
            try
            {
                // Every CREATE uses IF NOT EXISTS, so running this against a database that already
                // has a table leaves that table and its rows as they are.
                db.ExecSQL(@"
                        CREATE TABLE IF NOT EXISTS SerialNoHistory (
                        ID INTEGER PRIMARY KEY AUTOINCREMENT, 
                        SERIAL_NO ntext,
                        CHECK_NO ntext,
                        KEYIN_DATE ntext,
                        UPLOAD_STATUS INTEGER,
                        IMAGE_NAME ntext,
                        ACCOUNT ntext,
                        ERROR_MEMO ntext)");

                // Keyed by the GUID text rather than a row number, so inserting the same GUID
                // twice fails on the primary key.
                db.ExecSQL(@"
                        CREATE TABLE IF NOT EXISTS NEWS (
                        GUID ntext PRIMARY KEY,
                        TITLE ntext,
                        CREATE_DATE ntext,
                        MODIFIED_DATE ntext,
                        CONTENT ntext)");

                db.ExecSQL(@"
                        CREATE TABLE IF NOT EXISTS UNIVERSITY (
                        ID INTEGER PRIMARY KEY, 
                        TITLE ntext,
                        DESCRIPTION ntext,
                        STATUS ntext,
                        CREDITS INTEGER,
                        POINT INTEGER,
                        UPLOADED ntext,
                        EFFECTIVE_DATE ntext,
                        LEVEL INTEGER,
                        COURSE_CONTENT ntext,
                        IMAGE ntext,
                        COURSE_TEST ntext,
                        COURSE_VIDEO ntext,
                        COURSE_ATTACHED ntext,
                        PRODUCT_TYPE ntext)");

                // Also created by the version-4 step in OnUpgrade; the two definitions must stay
                // identical so new and upgraded installs match.
                db.ExecSQL(@"
                        CREATE TABLE IF NOT EXISTS UNIVERSITY_PRODUCT_LINE (
                        PRODUCT_LINE_ID ntext PRIMARY KEY, 
                        NAME ntext)");
            }
            catch (Exception e)
            {
                string message = e.Message;
            }
        }

        public override void OnUpgrade(SQLiteDatabase db, int oldVersion, int newVersion)
        {
            try
            {
                // The steps are not exclusive and run top to bottom. A version-3 database gets the
                // News rebuild and then the product-line table; a version-4 database gets only the
                // product-line table.
                if (oldVersion <= 3)
                {
                    // The rename frees the name for the new schema. SQLite compares table names
                    // case-insensitively, so "News" here is the NEWS table from OnCreate.
                    db.ExecSQL(@"
                        ALTER TABLE News RENAME TO Org_News");

                    db.ExecSQL(@"
                        CREATE TABLE IF NOT EXISTS News (
                        GUID ntext PRIMARY KEY,
                        TITLE ntext,
                        CREATE_DATE ntext,
                        MODIFIED_DATE ntext,
                        CONTENT ntext)");

                    // The old table had one DATE column, which is copied into both CREATE_DATE and
                    // MODIFIED_DATE.
                    db.ExecSQL(@"
                        INSERT INTO News(GUID, TITLE, CREATE_DATE, MODIFIED_DATE, CONTENT)
                        SELECT GUID, TITLE, DATE, DATE, CONTENT
                        FROM Org_News;");

                    // Dropped only after the copy, so the rows live in one table or the other
                    // throughout the step.
                    db.ExecSQL(@"
                        DROP TABLE Org_News;");
                }

                if (oldVersion <= 4)
                {
                    db.ExecSQL(@"
                        CREATE TABLE IF NOT EXISTS UNIVERSITY_PRODUCT_LINE (
                        PRODUCT_LINE_ID ntext PRIMARY KEY, 
                        NAME ntext)");
                }
            }
            catch (Exception e)
            {
                string message = e.Message;
                // Passed on, so the upgrade is rolled back and the version kept: the next open
                // tries it again.
                throw;
            }
        }
    }
}
