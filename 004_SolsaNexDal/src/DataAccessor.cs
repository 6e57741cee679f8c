/*
 * Maps the SQLite tables Database, DatabaseItem, DatabaseExtraField, DatabaseExtraFieldValue,
 * SmsTemplate, SendTask, SendItem and Settings to and from entity objects, using hand-written SQL
 * over one connection that is opened in the constructor. Every statement is built through
 * CreateCommand, which attaches whatever transaction StartTransaction began. A caller can
 * therefore bracket a unit of work as StartTransaction, the calls, then Commit, and Dispose rolls
 * back anything still uncommitted before it closes the connection. Readers turn each column into a
 * value with Convert, so a NULL text column becomes an empty string, while a NULL number or date
 * column throws. Inserts fetch the new rowid in the same command and write it back into the object
 * they were given. Composite views such as FindInDatabases, LoadDatabaseTable and LoadDatabase are
 * put together in memory from the simpler queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using System.Data;
using System.Globalization;

namespace SolsaNex.Dal
{
	/// <summary>
	/// Each instance owns one connection and one transaction slot for its whole life, and every
	/// method shares them, so all calls on an instance run in the same transaction context.
	/// </summary>
	public class DataAccessor : IDisposable
	{
		/// <summary>
		/// Opens the connection at once, so any failure to open the file surfaces from the
		/// constructor instead of from the first query.
		/// </summary>
		public DataAccessor(String dbPath)
		{
			DatabasePath = dbPath;
			Connection = CreateConnection();
		}
		
		public String DatabasePath { get; private set; }

		/// <summary>
		/// Stays open from construction until Dispose; each method creates a short-lived command on
		/// it and disposes that command.
		/// </summary>
		private SQLiteConnection Connection { get; set; }
		/// <summary>
		/// Null while no transaction is active; commands then run in SQLite's autocommit mode,
		/// where each statement is committed on its own.
		/// </summary>
		private SQLiteTransaction Transaction { get; set; }

		private SQLiteConnection CreateConnection()
		{
			// The path is placed verbatim into the connection string, and Version=3 selects the
			// SQLite 3 file format.
			SQLiteConnection conn = new SQLiteConnection(String.Format("Data Source={0};Version=3;", DatabasePath));
			conn.Open();
			return conn;
		}

		/// <summary>
		/// Builds the list in two passes: first one CountedDatabase per Database row, then a
		/// grouped count of State = 0 items written into Total. A database with no such items gets
		/// no count row, so its Total keeps the value the object was constructed with.
		/// </summary>
		public List<CountedDatabase> GetDatabaseList()
		{
			List<CountedDatabase> result = new List<CountedDatabase>();
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "select * from Database";
				using (SQLiteDataReader r = cmd.ExecuteReader())
				{
					while( r.Read())
					{
						int id = Convert.ToInt32(r["Id"]);
						int serverId = Convert.ToInt32(r["ServerId"]);
						int type = Convert.ToInt32(r["Type"]);
						String name = Convert.ToString(r["Name"]);
						bool birthday = Convert.ToBoolean(r["Birthday"]);
						String birthdayMessage = Convert.ToString(r["BirthdayMessage"]);
						String birthdayOriginator = Convert.ToString(r["BirthdayOriginator"]);
						String birthdayTime = Convert.ToString(r["BirthdayTime"]);

						String workday = Convert.ToString(r["BirthdayDay"]);
						// Convert.ToDateTime throws on DBNull, so a row with a NULL
						// SynchronizedDate makes the whole list fail.
						DateTime sync = Convert.ToDateTime(r["SynchronizedDate"]);
						bool region = Convert.ToBoolean(r["Region"]);

						result.Add(new CountedDatabase()
						{
							Id = id,
							ServerId = serverId,
							Type = (DbType)type,
							Name = name,
							Birthday = birthday,
							BirthdayMessage = birthdayMessage,
							BirthdayOriginator = birthdayOriginator,
							BirthdayTime = birthdayTime,
							BirthdayDay = workday,
							SynchronizedDate = sync,
							Region = region

						});
					}
				}				
			}
			using (SQLiteCommand cmd = CreateCommand())
			{
				// Counts only items whose State is 0 and returns one row per database that has at
				// least one of them.
				cmd.CommandText =
					"select item.[Database] as Database, COUNT(*) as Count from DatabaseItem item where item.State = 0 group by item.[Database]";
				
				using (SQLiteDataReader r = cmd.ExecuteReader())
				{
					while (r.Read())
					{
						int id = Convert.ToInt32(r["Database"]);
						int count = Convert.ToInt32(r["Count"]);
						// This is a linear search per count row; a count for a database id that is
						// not in the list is ignored.
						CountedDatabase db = result.Find(rr => rr.Id == id);
						if (db != null)
							db.Total = count;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Loads every database together with its counts, then filters by type and sorts by Id in
		/// memory; the overload without arguments returns rows in whatever order the table scan
		/// yields.
		/// </summary>
		public List<CountedDatabase> GetDatabaseList(DbType dbType)
		{
			return GetDatabaseList().Where(db => db.Type == dbType).OrderBy(db => db.Id).ToList();
		}

		/// <summary>
		/// Rolls back an open transaction before closing, so work that was never passed to Commit
		/// is discarded. Calling Commit first is the only way to keep it.
		/// </summary>
		public void Dispose()
		{
			if (Transaction != null)
			{
				Transaction.Rollback();
				Transaction = null;
			}
			// After this the instance cannot be used again, because every method needs Connection.
			Connection.Dispose();
		}

		/// <summary>
		/// Inserts a Database row and returns the same object with its Id set to the new rowid; the
		/// ServerId and the other fields are stored as given.
		/// </summary>
		public Database CreateDatabase(Database database)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				// The insert and SELECT last_insert_rowid() run as one command on the same
				// connection, so ExecuteScalar returns the rowid of this insert, because the
				// insert itself produces no result rows.
				cmd.CommandText = "insert into Database(ServerId, Type, Name, Birthday, BirthdayMessage, BirthdayOriginator, BirthdayTime, BirthdayDay, SynchronizedDate, Region)\r\n                                    values(@ServerId, @Type, @Name, @Birthday, @BirthdayMessage, @BirthdayOriginator, @BirthdayTime, @BirthdayDay, @SynchronizedDate, @Region); SELECT last_insert_rowid();";
				cmd.Parameters.AddWithValue("@ServerId", database.ServerId);
				cmd.Parameters.AddWithValue("@Type", database.Type);
				cmd.Parameters.AddWithValue("@Name", database.Name);
				cmd.Parameters.AddWithValue("@Birthday", database.Birthday);
				cmd.Parameters.AddWithValue("@BirthdayMessage", database.BirthdayMessage);
				cmd.Parameters.AddWithValue("@BirthdayOriginator", database.BirthdayOriginator);
				cmd.Parameters.AddWithValue("@BirthdayTime", database.BirthdayTime);
				cmd.Parameters.AddWithValue("@BirthdayDay", database.BirthdayDay);
				cmd.Parameters.AddWithValue("@SynchronizedDate", database.SynchronizedDate);
				cmd.Parameters.AddWithValue("@Region", database.Region);


				// The rowid is a 64-bit value; if it is beyond Int32 range, Convert.ToInt32 throws
				// OverflowException.
				database.Id = Convert.ToInt32(cmd.ExecuteScalar()); 
			}
			return database;
		}

		/// <summary>
		/// Each command picks up the current Transaction when it is created, so a statement runs
		/// inside a transaction only if StartTransaction was called before the method that built
		/// it.
		/// </summary>
		private SQLiteCommand CreateCommand()
		{
			SQLiteCommand cmd = Connection.CreateCommand();
			cmd.Transaction = Transaction;
			return cmd;
		}

		/// <summary>
		/// Does nothing when no transaction is active, so calling it unconditionally is harmless.
		/// </summary>
		public void Commit()
		{
			if (Transaction != null)
			{
				Transaction.Commit();
				// Clearing the slot makes later commands autocommit again and keeps Dispose from
				// rolling back a transaction that has already been committed.
				Transaction = null;
			}
		}

		/// <summary>
		/// Removes the Database row and then all its DatabaseItem rows, whatever their state.
		/// Without a surrounding transaction each delete commits on its own, so a failure between
		/// them leaves items without their database.
		/// </summary>
		public void DeleteDatabase(int id)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "delete from Database where Id = @Id";
				cmd.Parameters.AddWithValue("@Id", id);
				cmd.ExecuteNonQuery();
			}
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "delete from DatabaseItem where Database = @Id";
				cmd.Parameters.AddWithValue("@Id", id);
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Defaults give all Active items across every database. Passing -1 for dbId removes the
		/// database condition, and passing ItemState.All removes the state condition.
		/// </summary>
		public DatabaseItem[] GetDatabaseItems(int dbId = -1, ItemState dbState = ItemState.Active)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "select * from DatabaseItem ";
				List<String> conditions = new List<String> ();

				// The state is bound as a byte, which is the same width that the reader converts
				// back with Convert.ToByte.
				if (dbState != ItemState.All)
				{
					conditions.Add(" State = @State ");
					cmd.Parameters.AddWithValue("@State", (byte)dbState);
				}
				if (dbId != -1)
				{
					conditions.Add(" Database = @DbId ");
					cmd.Parameters.AddWithValue("@DbId", dbId);
				}
				 
				if (conditions.Count > 0)
				{
					// For dbId 5 with the default state, the text becomes "select * from
					// DatabaseItem  where  State = @State  and  Database = @DbId "; the extra
					// spaces are harmless.
					cmd.CommandText += " where " + String.Join(" and ", conditions.ToArray());
				}

				List<DatabaseItem> result = new List<DatabaseItem>();
				using (SQLiteDataReader r = cmd.ExecuteReader())
				{
					while (r.Read())
					{
						int id = Convert.ToInt32(r["Id"]);
						int database = Convert.ToInt32(r["Database"]);
						String name = Convert.ToString(r["Name"]);
						String phone = Convert.ToString(r["Phone"]);
						String surname = Convert.ToString(r["Surname"]);
						String thirdname = Convert.ToString(r["Thirdname"]);
						int sex = Convert.ToInt32(r["Sex"]);
						DateTime birthday = Convert.ToDateTime(r["Birthday"]);
						DateTime modified = Convert.ToDateTime(r["ModifiedDate"]);
						// State is stored numerically; a stored value outside the byte range makes
						// Convert.ToByte throw.
						ItemState state = (ItemState)Convert.ToByte(r["State"]);
						String region = Convert.ToString(r["Region"]);
						String oper = Convert.ToString(r["Operator"]);

						result.Add(new DatabaseItem()
						{
							Birthday = birthday,
							Database = database,
							Id = id,
							Name = name,
							Phone = phone,
							Sex = (Sex)sex,
							Surname = surname,
							Thirdname = thirdname,
							ModifiedDate = modified,
							State = state,
							Region = region,
							Operator = oper
							 
						});
					}
				}
				return result.ToArray();
			}
		}

		/// <summary>
		/// Returns the extra-field definitions of one database in table order; an unknown dbId
		/// yields an empty array.
		/// </summary>
		public DatabaseExtraField[] GetExtraFields(int dbId)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "select * from DatabaseExtraField where Database = @DbId";
				cmd.Parameters.AddWithValue("@DbId", dbId);

				List<DatabaseExtraField> result = new List<DatabaseExtraField>();
				using (SQLiteDataReader r = cmd.ExecuteReader())
				{
					while (r.Read())
					{
						int id = Convert.ToInt32(r["Id"]);
						int database = Convert.ToInt32(r["Database"]);
						String name = Convert.ToString(r["Name"]);
						int type = Convert.ToInt32(r["Type"]);

						result.Add(new DatabaseExtraField()
						{
							Database = database,
							Id = id,
							Name = name,
							Type = (DbFieldType)type
							 
						});
					}
				}
				return result.ToArray();
			}
		}

		/// <summary>
		/// Returns the stored values of the given database's extra fields for every item of that
		/// database, whatever the item's state. Passing extraField = -1 returns values for all of
		/// those fields.
		/// </summary>
		public DatabaseExtraFieldValue[] GetExtraFieldsValues(int db, int extraField = -1)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				// The join through DatabaseExtraField is what restricts the values to one
				// database, because a value row only records its field and its item.
				cmd.CommandText = 
					"select \r\n                                        val.Id as Id, val.ExtraField as ExtraField, val.ItemId as ItemId, val.Value as Value\r\n                                    from \r\n                                        DatabaseExtraField ef, DatabaseExtraFieldValue val \r\n                                    where \r\n                                        val.ExtraField = ef.Id and \r\n                                        ef.Database = @Database";
				cmd.Parameters.AddWithValue("@Database", db);
				if (extraField != -1)
				{
					// Appended after the base text, so the field condition always joins the
					// database condition with "and".
					cmd.CommandText += " and ef.Id = @ExtraField";
					cmd.Parameters.AddWithValue("@ExtraField", extraField);
				}

				List<DatabaseExtraFieldValue> result = new List<DatabaseExtraFieldValue>();
				using (SQLiteDataReader r = cmd.ExecuteReader())
				{
					while (r.Read())
					{
						int id = Convert.ToInt32(r["Id"]);
						int ef = Convert.ToInt32(r["ExtraField"]);
						int item = Convert.ToInt32(r["ItemId"]);
						String value = Convert.ToString(r["Value"]);

						result.Add(new DatabaseExtraFieldValue()
						{
							Id = id,
							ExtraField = ef,
							ItemId = item, 
							Value = value
							 
						});
					}
				}
				return result.ToArray();
			}
		}

		/// <summary>
		/// Inserts a field definition and returns it with Id set from last_insert_rowid. Existing
		/// items get no value rows for the new field here; LoadDatabase throws until every item has
		/// one.
		/// </summary>
		public DatabaseExtraField CreateExtraField(DatabaseExtraField field)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "insert into DatabaseExtraField(Database, Name, Type) values(@Database, @Name, @Type); SELECT last_insert_rowid();";
				cmd.Parameters.AddWithValue("@Database", field.Database);
				cmd.Parameters.AddWithValue("@Name", field.Name);
				cmd.Parameters.AddWithValue("@Type", field.Type);

				field.Id = Convert.ToInt32(cmd.ExecuteScalar());
			}
			return field;
		}

		/// <summary>
		/// Inserts one item and returns it with Id set to the new rowid, as CreateDatabase does.
		/// </summary>
		public DatabaseItem CreateDatabaseItem(DatabaseItem item)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "insert into DatabaseItem(Database, Name, Surname, Thirdname, Phone, Birthday, Sex, ModifiedDate, State, Region, Operator) \r\n                                    values(@Database, @Name, @Surname, @Thirdname, @Phone, @Birthday, @Sex, @ModifiedDate, @State, @Region, @Operator); \r\n                                    SELECT last_insert_rowid();";
				cmd.Parameters.AddWithValue("@Database", item.Database);
				cmd.Parameters.AddWithValue("@Name", item.Name);
				cmd.Parameters.AddWithValue("@Surname", item.Surname);
				cmd.Parameters.AddWithValue("@Thirdname", item.Thirdname);
				cmd.Parameters.AddWithValue("@Phone", item.Phone);
				cmd.Parameters.AddWithValue("@Birthday", item.Birthday);
				// Sex is stored through the private ToString mapping ("0", "1" or "2"), so a Sex
				// value outside the three handled cases throws before anything is written.
				cmd.Parameters.AddWithValue("@Sex", ToString(item.Sex));
				cmd.Parameters.AddWithValue("@ModifiedDate", item.ModifiedDate);
				cmd.Parameters.AddWithValue("@State", item.State);
				cmd.Parameters.AddWithValue("@Region", item.Region);
				cmd.Parameters.AddWithValue("@Operator", item.Operator);

				item.Id = Convert.ToInt32(cmd.ExecuteScalar());
			}
			return item;
		}

		/// <summary>
		/// Bulk insert: the command is prepared once and only the parameter values change per item,
		/// which avoids re-parsing the SQL for every row. No rowid is fetched, so the items' Id
		/// properties are left unchanged.
		/// </summary>
		public void CreateDatabaseItem(IEnumerable<DatabaseItem> items)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "insert into DatabaseItem(Database, Name, Surname, Thirdname, Phone, Birthday, Sex, ModifiedDate, State, Region, Operator) \r\n                                    values(@Database, @Name, @Surname, @Thirdname, @Phone, @Birthday, @Sex, @ModifiedDate, @State, @Region, @Operator);";
				cmd.Parameters.Add("@Database", System.Data.DbType.Int32);
				cmd.Parameters.Add("@Name", System.Data.DbType.String);
				cmd.Parameters.Add("@Surname", System.Data.DbType.String);
				cmd.Parameters.Add("@Thirdname", System.Data.DbType.String);
				cmd.Parameters.Add("@Phone", System.Data.DbType.String);
				cmd.Parameters.Add("@Birthday", System.Data.DbType.Date);
				cmd.Parameters.Add("@Sex", System.Data.DbType.Byte);
				cmd.Parameters.Add("@ModifiedDate", System.Data.DbType.Date);
				cmd.Parameters.Add("@State", System.Data.DbType.Byte);
				cmd.Parameters.Add("@Region", System.Data.DbType.String);
				cmd.Parameters.Add("@Operator", System.Data.DbType.String);
				// Prepare must follow the final CommandText and parameter list; adding parameters
				// after this point would not match the prepared statement.
				cmd.Prepare();

				// An empty sequence executes nothing. An exception partway through leaves earlier
				// rows inserted unless a transaction is open.
				foreach (DatabaseItem item in items)
				{
					cmd.Parameters["@Database"].Value = item.Database;
					cmd.Parameters["@Name"].Value = item.Name;
					cmd.Parameters["@Surname"].Value = item.Surname;
					cmd.Parameters["@Thirdname"].Value = item.Thirdname;
					cmd.Parameters["@Phone"].Value = item.Phone;
					cmd.Parameters["@Birthday"].Value = item.Birthday;
					cmd.Parameters["@Sex"].Value = ToString(item.Sex);
					cmd.Parameters["@ModifiedDate"].Value = item.ModifiedDate;
					cmd.Parameters["@State"].Value = item.State;
					cmd.Parameters["@Region"].Value = item.Region;
					cmd.Parameters["@Operator"].Value = item.Operator;

					cmd.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Maps Sex to the text codes "0", "1" and "2" that are written to the Sex column; any
		/// other enum value throws.
		/// </summary>
		private String ToString(Sex sex)
		{
			switch (sex)
			{ 
				case Sex.NotSet: return "0"; 
				case Sex.Man: return "1"; 
				case Sex.Woman: return "2"; 
				default: throw new Exception("Invalid gender") ;
			}

		}

		/// <summary>
		/// Returns this so a call can be chained, for example new
		/// DataAccessor(path).StartTransaction(). Commands created after this call join the
		/// transaction until Commit or Dispose.
		/// </summary>
		public DataAccessor StartTransaction()
		{
			// Overwrites the slot, so Commit only ever sees the most recent transaction; finish
			// one with Commit before starting another.
			Transaction = Connection.BeginTransaction();
			return this;
		}

		/// <summary>
		/// Inserts one value row for an (extra field, item) pair and returns it with Id set from
		/// last_insert_rowid.
		/// </summary>
		public DatabaseExtraFieldValue CreateExtraFieldValue(DatabaseExtraFieldValue value)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "insert into DatabaseExtraFieldValue(ExtraField, ItemId, Value) values(@Field, @ItemId, @Value); SELECT last_insert_rowid();";
				cmd.Parameters.AddWithValue("@Field", value.ExtraField);
				cmd.Parameters.AddWithValue("@ItemId", value.ItemId);
				cmd.Parameters.AddWithValue("@Value", value.Value);

				value.Id = Convert.ToInt32(cmd.ExecuteScalar());
			}
			return value;
		}

		/// <summary>
		/// Rewrites every column of the item except Database, so this method cannot move an item to
		/// another database. Rows are matched by Id only.
		/// </summary>
		public void Update(DatabaseItem item)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "update DatabaseItem \r\n                                    set Name = @Name, Surname = @Surname, Thirdname = @Thirdname, Phone = @Phone, \r\n                                        Birthday = @Birthday, Sex = @Sex, ModifiedDate = @ModifiedDate, State = @State, \r\n                                        Region = @Region, Operator = @Operator\r\n                                    where Id = @Id;";
				cmd.Parameters.AddWithValue("@Id", item.Id);
				cmd.Parameters.AddWithValue("@Database", item.Database);
				cmd.Parameters.AddWithValue("@Name", item.Name);
				cmd.Parameters.AddWithValue("@Surname", item.Surname);
				cmd.Parameters.AddWithValue("@Thirdname", item.Thirdname);
				cmd.Parameters.AddWithValue("@Phone", item.Phone);
				cmd.Parameters.AddWithValue("@Birthday", item.Birthday);
				cmd.Parameters.AddWithValue("@Sex", ToString(item.Sex));
				cmd.Parameters.AddWithValue("@ModifiedDate", item.ModifiedDate);
				cmd.Parameters.AddWithValue("@State", item.State);
				cmd.Parameters.AddWithValue("@Region", item.Region);
				cmd.Parameters.AddWithValue("@Operator", item.Operator);

				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Changes only the Value column of the row with that Id, with the same statement as
		/// Update(DatabaseExtraFieldValue).
		/// </summary>
		public void UpdateDatabaseExtraFieldValue(DatabaseExtraFieldValue item)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "update DatabaseExtraFieldValue set Value = @Value where Id = @Id";
				cmd.Parameters.AddWithValue("@Id", item.Id);
				cmd.Parameters.AddWithValue("@Value", item.Value);

				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Searches State = 0 items in three passes: match counts per database, then the total of
		/// State = 0 items per database, then the database metadata from GetDatabaseList. Only
		/// databases with at least one match appear in the result.
		/// </summary>
		public List<FilteredDatabase> FindInDatabases(String filter)
		{
			List<FilteredDatabase> result = new List<FilteredDatabase>();
			using (SQLiteCommand cmd = CreateCommand())
			{
				// An item matches if the pattern hits its name, surname, third name, phone, or any
				// extra-field value stored for it. The IN subquery counts each item once even if
				// several of its values match.
				cmd.CommandText =
					"select item.[Database] as Database, COUNT(*) as Count\r\n                                    from DatabaseItem item\r\n                                    where item.State = 0 and (item.[Name] like @Filter or item.[Surname] like @Filter or item.[Thirdname] like @Filter or item.[Phone] like @Filter or\r\n                                          item.Id in (select val.ItemId from DatabaseExtraFieldValue val where val.[Value] like @Filter))            \r\n                                    group by item.[Database]";
				// A filter of "905" becomes "%905%", a substring match. Any % or _ inside the
				// filter act as LIKE wildcards, and SQLite's LIKE ignores case only for ASCII
				// letters.
				cmd.Parameters.AddWithValue("@Filter", String.Format("%{0}%", filter));

				using (SQLiteDataReader r = cmd.ExecuteReader())
				{
					while (r.Read())
					{
						int id = Convert.ToInt32(r["Database"]);
						int count = Convert.ToInt32(r["Count"]);
						result.Add(new FilteredDatabase()
						{
							Id = id,
							Found = count

						});
					}
				}
			}
			// This is the same per-database count as in GetDatabaseList, used here as the
			// denominator next to Found.
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = 
					"select item.[Database] as Database, COUNT(*) as Count from DatabaseItem item where item.State = 0 group by item.[Database]";
				
				using (SQLiteDataReader r = cmd.ExecuteReader())
				{
					while (r.Read())
					{
						int id = Convert.ToInt32(r["Database"]);
						int count = Convert.ToInt32(r["Count"]);
						FilteredDatabase db = result.Find(rr => rr.Id == id);
						if (db != null)
							db.Total = count;
					}
				}
			}

			// This reloads every database, with its counts, just to copy the descriptive fields
			// onto the matched entries.
			foreach (CountedDatabase db in GetDatabaseList())
			{
				FilteredDatabase filtered = result.Find(item => item.Id == db.Id);
				if (filtered != null)
				{
					filtered.Birthday = db.Birthday;
					filtered.Name = db.Name;
					filtered.ServerId = db.ServerId;
					filtered.Type = db.Type;
					filtered.BirthdayMessage = db.BirthdayMessage;
					filtered.BirthdayOriginator = db.BirthdayOriginator;
					filtered.BirthdayTime = db.BirthdayTime;
					filtered.BirthdayDay = db.BirthdayDay;
					filtered.SynchronizedDate = db.SynchronizedDate;
				}
			}

			return result;

		}

		/// <summary>
		/// Adds up the item counts of every database of the given type, using one COUNT query per
		/// database. Unlike the overload that takes an id, this one counts items in every state.
		/// </summary>
		public int GetDatabaseSize(DbType dbType)
		{
			List<CountedDatabase> dbs = GetDatabaseList(dbType);
			int result = 0;
			foreach (CountedDatabase db in dbs)
			{
				using (SQLiteCommand cmd = CreateCommand())
				{
					cmd.CommandText = "select COUNT(*) from DatabaseItem item where item.Database = @Id";
					cmd.Parameters.AddWithValue("@Id", db.Id);

					result += Convert.ToInt32(cmd.ExecuteScalar());
				}
			}

			return result;
		}

		/// <summary>
		/// Counts only the State = 0 items of one database; an unknown id gives 0.
		/// </summary>
		public int GetDatabaseSize(int dbId)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "select COUNT(*) from DatabaseItem item where item.Database = @Id and item.State = 0";
				cmd.Parameters.AddWithValue("@Id", dbId); 
	
				return Convert.ToInt32(cmd.ExecuteScalar());
			}

		}

		/// <summary>
		/// Collects extra-field definitions across all databases, keeping the first field seen for
		/// each Name and Type pair. The Id and Database of each kept field come from the earliest
		/// database in GetDatabaseList order.
		/// </summary>
		public DatabaseExtraField[] GetDatabaseFields()
		{
			List<DatabaseExtraField> result = new List<DatabaseExtraField>();
			foreach (CountedDatabase db in GetDatabaseList())
			{
				DatabaseExtraField[] fields = GetExtraFields(db.Id);
				foreach (var field in fields)
				{
					// Two fields are duplicates only when both Name and Type are equal; the same
					// name with a different type is kept twice.
					if (result.Find(f => f.Name == field.Name && f.Type == field.Type) == null)
					{
						result.Add(field);
					}
				}
			}

			return result.ToArray();
		}

		/// <summary>
		/// Applies the same Name and Type de-duplication within a single database's fields.
		/// </summary>
		public DatabaseExtraField[] GetDatabaseFields(int dbId)
		{
			List<DatabaseExtraField> result = new List<DatabaseExtraField>();
			DatabaseExtraField[] fields = GetExtraFields(dbId);
			foreach (var field in fields)
			{
				if (result.Find(f => f.Name == field.Name && f.Type == field.Type) == null)
				{
					result.Add(field);
				}
			} 

			return result.ToArray();
		}

		/// <summary>
		/// Builds a DataTable of the database's Active items, with seven fixed columns followed by
		/// one text column per extra field. The table lives inside a new DataSet, so result.DataSet
		/// refers to it.
		/// </summary>
		public DataTable LoadDatabaseTable(int dbId)
		{
			DataSet ds = new DataSet();
			DataTable result = ds.Tables.Add("Tbl");
			 

			DataColumn colId = result.Columns.Add("Id", typeof(Int32));
			DataColumn colName = result.Columns.Add("Name", typeof(String));
			DataColumn colSurname = result.Columns.Add("Surname", typeof(String));
			DataColumn colThirdName = result.Columns.Add("Thirdname", typeof(String));
			DataColumn colPhone = result.Columns.Add("Phone", typeof(String));
			DataColumn colBirthday = result.Columns.Add("Birthday", typeof(DateTime));
			DataColumn colSex = result.Columns.Add("Sex", typeof(Int32));


			// These defaults fill cells that are never assigned. Every fixed column is set for
			// each item below, so in practice only the extra-field columns fall back to a default.
			colId.DefaultValue = 0;
			colName.DefaultValue = "Имя";
			colSurname.DefaultValue = "Фамилия";
			colThirdName.DefaultValue = "Отчество";
			colPhone.DefaultValue = "+7111111111";
			// DataColumn converts this string to a DateTime when the default is assigned.
			colBirthday.DefaultValue = "1900/1/1";
			colSex.DefaultValue = "1";

			DatabaseExtraField[] extraFields = GetExtraFields(dbId);
			DatabaseExtraFieldValue[] values = GetExtraFieldsValues(dbId);
			 
			foreach (var ef in extraFields)
			{
				// Columns are keyed by field name, so an extra field whose name equals a fixed
				// column, or another field of the same database, makes Columns.Add throw
				// DuplicateNameException.
				DataColumn c = ds.Tables[0].Columns.Add(ef.Name, typeof(string));
				// Items without a stored value for a field show "-" in that column.
				c.DefaultValue = "-";
			}

			 
			// Uses the default state filter, so only Active items become rows, while the values
			// loaded above cover items in every state.
			DatabaseItem[] items = GetDatabaseItems(dbId);

			foreach (DatabaseItem row in items)
			{
				DataRow r = result.Rows.Add();
				r[colId] = row.Id;
				r[colName] = row.Name;
				r[colSurname] = row.Surname;
				r[colThirdName] = row.Thirdname;
				r[colPhone] = row.Phone;
				r[colBirthday] = row.Birthday;
				r[colSex] = (int)row.Sex;

				// This scans every value for every item; its cost grows with items times values.
				foreach (var val in values)
				{
					if (val.ItemId == row.Id)
					{
						// Every value belongs to one of this database's fields because of the join
						// in GetExtraFieldsValues, so ef is found whenever both reads see the same
						// data.
						var ef = extraFields.FirstOrDefault(f => f.Id == val.ExtraField);
						r[ef.Name] = val.Value; 
					}
				}

			}

			return result;
		}

		/// <summary>
		/// Returns the database's Active items, each with one DatabaseField per extra field in
		/// GetExtraFields order. The fixed properties are copied from DatabaseItem; State,
		/// ModifiedDate, Region and Operator are not carried over.
		/// </summary>
		public FullDatabaseItem[] LoadDatabase(int dbId)
		{
			List<FullDatabaseItem> result = new List<FullDatabaseItem>();
			DatabaseExtraField[] extraFields = GetExtraFields(dbId);
			DatabaseExtraFieldValue[] values = GetExtraFieldsValues(dbId);

			foreach (DatabaseItem row in GetDatabaseItems(dbId))
			{
				var item = new FullDatabaseItem()
				{
					Birthday = row.Birthday,
					Database = row.Database,
					Id = row.Id, 
					Name = row.Name, 
					Phone = row.Phone, 
					Sex = row.Sex, 
					Surname = row.Surname, 
					Thirdname = row.Thirdname
				};

				List<DatabaseField> fields = new List<DatabaseField>();
				foreach (var field in extraFields)
				{
					// This is a linear search over all values of the database for each item and
					// field pair; if several rows exist for the same pair, the first one is used.
					var fieldValue = values.FirstOrDefault(f => f.ExtraField == field.Id && f.ItemId == row.Id);
					if (fieldValue == null)
					{
						// The whole load fails if any item lacks a value row for any field of its
						// database, so value rows must be created for every field of every item.
						throw new Exception("Can't find field value");
					}

					var ff = new DatabaseField()
					{
						Name = field.Name,
						Type = field.Type,
						Value = fieldValue.Value
					};

					fields.Add(ff);
				}

				item.Fields = fields.ToArray();
				result.Add(item);
			}
			return result.ToArray();
		}

		/// <summary>
		/// Reads every template in table order and returns them as an array.
		/// </summary>
		public SmsTemplate[] LoadTemplates()
		{
			List<SmsTemplate> result = new List<SmsTemplate>();
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "select * from SmsTemplate;";

				using (SQLiteDataReader r = cmd.ExecuteReader())
				{
					while (r.Read())
					{
						int id = Convert.ToInt32(r["Id"]);
						int type = Convert.ToInt32(r["Type"]);
						String name = Convert.ToString(r["Name"]);
						String content = Convert.ToString(r["Content"]);
						String parms = Convert.ToString(r["Params"]);


						result.Add(new SmsTemplate() 
						{
							Id = id,
							Type = type,
							Name = name,
							Content = content,
							Params = parms
						});
					} 
				}
			}

			return result.ToArray();
		}

		/// <summary>
		/// Inserts a template and returns the same object with Id set from last_insert_rowid.
		/// </summary>
		public SmsTemplate Create(SmsTemplate template)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "insert into SmsTemplate(Type,Name,Content,Params) values(@Type,@Name,@Content,@Params); SELECT last_insert_rowid();";
				cmd.Parameters.AddWithValue("@Type", template.Type);
				cmd.Parameters.AddWithValue("@Name", template.Name);
				cmd.Parameters.AddWithValue("@Content", template.Content);
				cmd.Parameters.AddWithValue("@Params", template.Params);

				template.Id = Convert.ToInt32(cmd.ExecuteScalar());

				return template;
			}
		}

		/// <summary>
		/// Deletes by Id only and returns the object it was given; no error is raised if no row
		/// matched.
		/// </summary>
		public SmsTemplate Delete(SmsTemplate template)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "delete from SmsTemplate where Id = @Id;";
				cmd.Parameters.AddWithValue("@Id", template.Id);
				cmd.ExecuteNonQuery();

				return template;
			}
		}

		/// <summary>
		/// Rewrites all columns of the template with the matching Id and returns the same object.
		/// </summary>
		public SmsTemplate Update(SmsTemplate template)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "update SmsTemplate set Type = @Type, Name = @Name, Content = @Content, Params = @Params where Id = @Id;";
				cmd.Parameters.AddWithValue("@Id", template.Id);
				cmd.Parameters.AddWithValue("@Type", template.Type);
				cmd.Parameters.AddWithValue("@Name", template.Name);
				cmd.Parameters.AddWithValue("@Content", template.Content);
				cmd.Parameters.AddWithValue("@Params", template.Params);

				cmd.ExecuteNonQuery();
				return template;
			}
		}

		/// <summary>
		/// Reads the tasks scheduled strictly between min and max, in table order. The dates are
		/// compared in the form the provider stores them.
		/// </summary>
		public List<SendTask> GetSendTasks(DateTime min, DateTime max)
		{
			List<SendTask> result = new List<SendTask>();

			using (SQLiteCommand cmd = CreateCommand())
			{
				// Both bounds are exclusive, so a task scheduled exactly at min or max is left
				// out.
				cmd.CommandText = "select * from SendTask where [When] > @Min and [When] < @Max";
				cmd.Parameters.AddWithValue("@Min", min);
				cmd.Parameters.AddWithValue("@Max", max);

				using (SQLiteDataReader r = cmd.ExecuteReader())
				{
					while (r.Read())
					{
						int id = Convert.ToInt32(r["Id"]);  
						int type = Convert.ToInt32(r["Type"]);
						DateTime when = Convert.ToDateTime(r["When"]);
						String name = Convert.ToString(r["Name"]);  
						String message = Convert.ToString(r["Message"]);
						int serverId = Convert.ToInt32(r["ServerId"]);
						String originator = Convert.ToString(r["Originator"]);

						result.Add(new SendTask() 
						{
							Id = id, 
							Type = type,
							When = when,
							Name = name,
							Message = message,
							ServerId = serverId,
							Originator = originator
						});
					} 
				}
			}

			return result;
		}

		/// <summary>
		/// Inserts a task and returns it with Id set from last_insert_rowid.
		/// </summary>
		public SendTask Create(SendTask sendTask)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "insert into SendTask([When], [Type], [Name], [Message], [ServerId], [Originator]) values(@When, @Type, @Name, @Message, @ServerId, @Originator); SELECT last_insert_rowid();";
				cmd.Parameters.AddWithValue("@When", sendTask.When);
				cmd.Parameters.AddWithValue("@Type", sendTask.Type);
				cmd.Parameters.AddWithValue("@Name", sendTask.Name);
				cmd.Parameters.AddWithValue("@Message", sendTask.Message);
				cmd.Parameters.AddWithValue("@ServerId", sendTask.ServerId);
				cmd.Parameters.AddWithValue("@Originator", sendTask.Originator);

				sendTask.Id = Convert.ToInt32(cmd.ExecuteScalar());

				return sendTask;
			}
		}

		/// <summary>
		/// Inserts one send item under its Task id and returns it with Id set from
		/// last_insert_rowid.
		/// </summary>
		public SendItem Create(SendItem sendItem)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "insert into SendItem([Task], [Phone], [ServerId], [ServerTurn], [State], [Delivery], [Error], [Message], [FinalizedDate]) values(@Task, @Phone, @ServerId, @ServerTurn, @State, @Delivery, @Error, @Message, @FinalizedDate); SELECT last_insert_rowid();";
				cmd.Parameters.AddWithValue("@Task", sendItem.Task);
				cmd.Parameters.AddWithValue("@Phone", sendItem.Phone);
				cmd.Parameters.AddWithValue("@ServerId", sendItem.ServerId);
				cmd.Parameters.AddWithValue("@ServerTurn", sendItem.ServerTurn);
				cmd.Parameters.AddWithValue("@State", sendItem.State);
				cmd.Parameters.AddWithValue("@Delivery", sendItem.Delivery);
				cmd.Parameters.AddWithValue("@Error", sendItem.Error);
				cmd.Parameters.AddWithValue("@Message", sendItem.Message);
				cmd.Parameters.AddWithValue("@FinalizedDate", sendItem.FinalizedDate);

				sendItem.Id = Convert.ToInt32(cmd.ExecuteScalar());

				return sendItem;
			}
		}

		public void Update(SendTask sendTask)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				// ServerId is not part of this statement, so it keeps the value written at insert
				// time.
				cmd.CommandText = "update SendTask set [When] = @When, [Type] = @Type, [Name] = @Name, [Message] = @Message, [Originator] = @Originator where Id = @Id";
				cmd.Parameters.AddWithValue("@Id", sendTask.Id);
				cmd.Parameters.AddWithValue("@When", sendTask.When);
				cmd.Parameters.AddWithValue("@Type", sendTask.Type);
				cmd.Parameters.AddWithValue("@Name", sendTask.Name);
				cmd.Parameters.AddWithValue("@Message", sendTask.Message);
				cmd.Parameters.AddWithValue("@Originator", sendTask.Originator);

				cmd.ExecuteNonQuery();

			}
		}

		/// <summary>
		/// Deletes only the SendTask row; SendItem rows that refer to it through Task are not
		/// touched by this statement.
		/// </summary>
		public void Delete(SendTask sendTask)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "delete from SendTask where Id = @Id;";
				cmd.Parameters.AddWithValue("@Id", sendTask.Id);
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Returns every item of one task, whatever its state; an unknown task id gives an empty
		/// list.
		/// </summary>
		public List<SendItem> GetSendItems(int sendTask)
		{
			List<SendItem> result = new List<SendItem>();
			 
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "select * from SendItem where [Task] = @SendTask";
				cmd.Parameters.AddWithValue("@SendTask", sendTask); 

				using (SQLiteDataReader r = cmd.ExecuteReader())
				{
					while (r.Read())
					{
						int id = Convert.ToInt32(r["Id"]); 
						String phone = Convert.ToString(r["Phone"]);
						int serverId = Convert.ToInt32(r["ServerId"]);
						int serverTurn = Convert.ToInt32(r["ServerTurn"]);  
						int state = Convert.ToInt32(r["State"]);
						int task = Convert.ToInt32(r["Task"]);
						int delivery = Convert.ToInt32(r["Delivery"]);
						String error = Convert.ToString(r["Error"]);
						String message = Convert.ToString(r["Message"]);
						// FinalizedDate is read for every row, so a NULL there throws, because
						// Convert.ToDateTime does not accept DBNull.
						DateTime finalized = Convert.ToDateTime(r["FinalizedDate"]);

						result.Add(new SendItem() 
						{
							Id = id, 
							Phone = phone, 
							ServerId = serverId,
							ServerTurn = serverTurn,  
							State = state,
							Task = task,
							Delivery = delivery,
							Error = error,
							Message = message,
							FinalizedDate = finalized
						});
					} 
				}
			}

			return result;
		}

		/// <summary>
		/// With hardKill the row is removed outright; otherwise only its State is set to Deleted
		/// and the row and its extra-field values stay, so state-filtered reads such as the default
		/// GetDatabaseItems can skip it.
		/// </summary>
		public void Delete(DatabaseItem item, bool hardKill = false)
		{
			if (hardKill)
			{
				using (SQLiteCommand cmd = CreateCommand())
				{
					cmd.CommandText = "delete from DatabaseItem where Id = @Id";
					cmd.Parameters.AddWithValue("@Id", item.Id);
					cmd.ExecuteNonQuery();
				}
			}
			else
			{
				using (SQLiteCommand cmd = CreateCommand())
				{
					cmd.CommandText = "update DatabaseItem set State = @State where Id = @Id";
					cmd.Parameters.AddWithValue("@Id", item.Id);
					// State is bound as a byte, matching the width used by the readers.
					cmd.Parameters.AddWithValue("@State", (byte)ItemState.Deleted);
					cmd.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Returns null when no Database row has the id; otherwise it returns a CountedDatabase,
		/// typed as Database, with Total set from a second query.
		/// </summary>
		public Database GetDatabase(int id)
		{
			CountedDatabase result;
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "select * from Database where Id = @Id";
				cmd.Parameters.AddWithValue("@Id", id);

				using (SQLiteDataReader r = cmd.ExecuteReader())
				{
					if (r.Read())
					{
						int serverId = Convert.ToInt32(r["ServerId"]);
						int type = Convert.ToInt32(r["Type"]);
						String name = Convert.ToString(r["Name"]);
						bool birthday = Convert.ToBoolean(r["Birthday"]);
						String birthdayMessage = Convert.ToString(r["BirthdayMessage"]);
						String birthdayOriginator = Convert.ToString(r["BirthdayOriginator"]);
						String birthdayTime = Convert.ToString(r["BirthdayTime"]);

						String workday = Convert.ToString(r["BirthdayDay"]);
						DateTime sync = Convert.ToDateTime(r["SynchronizedDate"]);
						bool region = Convert.ToBoolean(r["Region"]);
						

						result = new CountedDatabase()
						{
							Id = id,
							ServerId = serverId,
							Type = (DbType)type,
							Name = name,
							Birthday = birthday,
							BirthdayMessage = birthdayMessage,
							BirthdayOriginator = birthdayOriginator,
							BirthdayTime = birthdayTime,
							BirthdayDay = workday,
							SynchronizedDate = sync,
							Region = region
						};
					}
					else
					{
						// Returning inside the using blocks still disposes the reader and the
						// command.
						return null;
					}
				}
			}
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText =
					"select item.[Database] as Database, COUNT(*) as Count from DatabaseItem item where item.Database = @Id and item.State = 0 group by item.[Database]";
				cmd.Parameters.AddWithValue("@Id", id);
				using (SQLiteDataReader r = cmd.ExecuteReader())
				{
					if (r.Read())
					{
						int count = Convert.ToInt32(r["Count"]);
						result.Total = count;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Rewrites every stored column of the database with the matching Id; Total is computed on
		/// read and is never stored.
		/// </summary>
		public void Update(Database db)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = 
					"update Database set [Birthday] = @Birthday, [Name] = @Name, [Type] = @Type, [BirthdayMessage] = @BirthdayMessage, [BirthdayOriginator] = @BirthdayOriginator, [BirthdayTime] = @BirthdayTime, [BirthdayDay] = @BirthdayDay, [SynchronizedDate] = @SynchronizedDate, [Region] = @Region, [ServerId] = @ServerId where Id = @Id";
				cmd.Parameters.AddWithValue("@Id", db.Id);
				cmd.Parameters.AddWithValue("@Birthday", db.Birthday);
				cmd.Parameters.AddWithValue("@Name", db.Name);
				cmd.Parameters.AddWithValue("@Type", (int)db.Type);
				cmd.Parameters.AddWithValue("@BirthdayMessage", db.BirthdayMessage);
				cmd.Parameters.AddWithValue("@BirthdayOriginator", db.BirthdayOriginator);
				cmd.Parameters.AddWithValue("@BirthdayTime", db.BirthdayTime);
				cmd.Parameters.AddWithValue("@BirthdayDay", db.BirthdayDay);
				cmd.Parameters.AddWithValue("@SynchronizedDate", db.SynchronizedDate);
				cmd.Parameters.AddWithValue("@Region", db.Region);
				cmd.Parameters.AddWithValue("@ServerId", db.ServerId);

				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Rewrites every column of the send item with the matching Id, including Task, so an item
		/// can be moved to another task.
		/// </summary>
		public void Update(SendItem item)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText =
					"update SendItem set [Delivery] = @Delivery, [Error] = @Error, [FinalizedDate] = @FinalizedDate, [Phone] = @Phone, [ServerId] = @ServerId, [ServerTurn] = @ServerTurn, [State] = @State, [Message] = @Message, [Task] = @Task where Id = @Id";

				cmd.Parameters.AddWithValue("@Id", item.Id);
				cmd.Parameters.AddWithValue("@Delivery", item.Delivery);
				cmd.Parameters.AddWithValue("@Error", item.Error);
				cmd.Parameters.AddWithValue("@FinalizedDate", item.FinalizedDate);
				cmd.Parameters.AddWithValue("@Phone", item.Phone);
				cmd.Parameters.AddWithValue("@ServerId", item.ServerId);
				cmd.Parameters.AddWithValue("@ServerTurn", item.ServerTurn);
				cmd.Parameters.AddWithValue("@State", item.State);  
				cmd.Parameters.AddWithValue("@Task", item.Task);
				cmd.Parameters.AddWithValue("@Message", item.Message);  


				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Deletes one send item by Id; a missing row is not an error.
		/// </summary>
		public void Delete(SendItem item)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "delete from SendItem where Id = @Id";
				cmd.Parameters.AddWithValue("@Id", item.Id);
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Removes, across all databases and in every state, each item whose Phone equals the
		/// argument exactly; extra-field value rows are not touched by this statement.
		/// </summary>
		public void DeleteDatabaseItem(String phone)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "delete from DatabaseItem where Phone = @Phone";
				cmd.Parameters.AddWithValue("@Phone", phone); 
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Deletes only the field definition; value rows for that field are not removed by this
		/// statement.
		/// </summary>
		public void Delete(DatabaseExtraField field)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "delete from DatabaseExtraField where Id = @Id";
				cmd.Parameters.AddWithValue("@Id", field.Id);
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Type is bound as its int value, so the stored column holds the enum's number.
		/// </summary>
		public void Update(DatabaseExtraField field)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "update DatabaseExtraField set [Name] = @Name, [Type] = @Type where Id = @Id";
				cmd.Parameters.AddWithValue("@Id", field.Id);
				cmd.Parameters.AddWithValue("@Name", field.Name);
				cmd.Parameters.AddWithValue("@Type", (int)field.Type);
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Changes only Value, matched by Id, the same statement UpdateDatabaseExtraFieldValue
		/// runs.
		/// </summary>
		public void Update(DatabaseExtraFieldValue value)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "update DatabaseExtraFieldValue set [Value] = @Value where Id = @Id";
				cmd.Parameters.AddWithValue("@Id", value.Id);
				cmd.Parameters.AddWithValue("@Value", value.Value);
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Physically removes the database's items with State = 1, leaving items in every other
		/// state in place.
		/// </summary>
		public void ClearDatabase(int id)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "delete from DatabaseItem where Database = @Id and State = 1";
				cmd.Parameters.AddWithValue("@Id", id);
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Returns the first item with exactly that phone, or null if none matches. Without dbId it
		/// searches all databases, and since there is no ORDER BY, which row comes first when
		/// several match is not fixed.
		/// </summary>
		public DatabaseItem GetDatabaseItemByPhone(String phoneFilter, int dbId = -1)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				// For dbId 7 the text becomes "... where Phone = @Phone and Database = @Database";
				// the parameter is added only in that same case, so the text and the parameters
				// stay in step.
				cmd.CommandText = "select * from DatabaseItem where Phone = @Phone" + (dbId == -1 ? "" : " and Database = @Database");
				cmd.Parameters.AddWithValue("@Phone", phoneFilter);
				if (dbId != -1)
				{
					cmd.Parameters.AddWithValue("@Database", dbId);
				}

				List<DatabaseItem> result = new List<DatabaseItem>();
				using (SQLiteDataReader r = cmd.ExecuteReader())
				{
					if (r.Read())
					{
						int id = Convert.ToInt32(r["Id"]);
						int database = Convert.ToInt32(r["Database"]);
						String name = Convert.ToString(r["Name"]);
						String phone = Convert.ToString(r["Phone"]);
						String surname = Convert.ToString(r["Surname"]);
						String thirdname = Convert.ToString(r["Thirdname"]);
						int sex = Convert.ToInt32(r["Sex"]);
						DateTime birthday = Convert.ToDateTime(r["Birthday"]);
						DateTime modified = Convert.ToDateTime(r["ModifiedDate"]);
						ItemState state = (ItemState)Convert.ToByte(r["State"]);
						String region = Convert.ToString(r["Region"]);
						String oper = Convert.ToString(r["Operator"]);

						return new DatabaseItem()
						{
							Birthday = birthday,
							Database = database,
							Id = id,
							Name = name,
							Phone = phone,
							Sex = (Sex)sex,
							Surname = surname,
							Thirdname = thirdname,
							ModifiedDate = modified,
							State = state,
							Region = region,
							Operator = oper
						};
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Returns every item with exactly that phone across all databases and states.
		/// </summary>
		public DatabaseItem[] GetDatabaseItemsByPhone(String phoneFilter)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "select * from DatabaseItem where Phone = @Phone";
				cmd.Parameters.AddWithValue("@Phone", phoneFilter);
				 
				List<DatabaseItem> result = new List<DatabaseItem>();
				using (SQLiteDataReader r = cmd.ExecuteReader())
				{
					while (r.Read())
					{
						int id = Convert.ToInt32(r["Id"]);
						int database = Convert.ToInt32(r["Database"]);
						String name = Convert.ToString(r["Name"]);
						String phone = Convert.ToString(r["Phone"]);
						String surname = Convert.ToString(r["Surname"]);
						String thirdname = Convert.ToString(r["Thirdname"]);
						int sex = Convert.ToInt32(r["Sex"]);
						DateTime birthday = Convert.ToDateTime(r["Birthday"]);
						DateTime modified = Convert.ToDateTime(r["ModifiedDate"]);
						ItemState state = (ItemState)Convert.ToByte(r["State"]);
						String region = Convert.ToString(r["Region"]);
						String oper = Convert.ToString(r["Operator"]);

						result.Add(new DatabaseItem()
						{
							Birthday = birthday,
							Database = database,
							Id = id,
							Name = name,
							Phone = phone,
							Sex = (Sex)sex,
							Surname = surname,
							Thirdname = thirdname,
							ModifiedDate = modified,
							State = state,
							Region = region,
							Operator = oper
						});
					}
				}
				return result.ToArray();
			}
		}

		/// <summary>
		/// Returns the settings row with this Id, or null when there is none.
		/// </summary>
		public Settings GetSettings(int id)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "select * from Settings where Id = @Id";
				cmd.Parameters.AddWithValue("@Id", id);

				using (SQLiteDataReader r = cmd.ExecuteReader())
				{
					if (r.Read())
					{
						String name = Convert.ToString(r["Name"]);
						String value = Convert.ToString(r["Value"]);
					 
						return new Settings()
						{
							Id = id,
							Name = name,
							Value = value
						};
					}
				}
				return null;
			}
		}

		/// <summary>
		/// The name is compared with =, which under SQLite's default collation is case-sensitive;
		/// the first matching row wins, and null is returned if none matches.
		/// </summary>
		public Settings GetSettings(string name)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "select * from Settings where [Name] = @Name";
				cmd.Parameters.AddWithValue("@Name", name);

				using (SQLiteDataReader r = cmd.ExecuteReader())
				{
					if (r.Read())
					{
						int id = Convert.ToInt32(r["Id"]);
						String value = Convert.ToString(r["Value"]);
					 
						return new Settings()
						{
							Id = id,
							Name = name,
							Value = value
						};
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Inserts a name and value pair and returns the object with Id from last_insert_rowid.
		/// Nothing here stops a second row with the same Name, and GetSettings(string) would then
		/// return only one of them.
		/// </summary>
		public Settings Create(Settings settings)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "insert into Settings([Name], [Value]) values(@Name, @Value); SELECT last_insert_rowid();";

				cmd.Parameters.AddWithValue("@Name", settings.Name);
				cmd.Parameters.AddWithValue("@Value", settings.Value);

				settings.Id = Convert.ToInt32(cmd.ExecuteScalar());
			}
			return settings;
		}

		/// <summary>
		/// Overwrites Name and Value of the row with the given Id and returns the same object.
		/// </summary>
		public Settings Update(Settings settings)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "update Settings set [Name] = @Name, [Value] = @Value where Id = @Id";

				cmd.Parameters.AddWithValue("@Id", settings.Id);
				cmd.Parameters.AddWithValue("@Name", settings.Name);
				cmd.Parameters.AddWithValue("@Value", settings.Value);

				cmd.ExecuteNonQuery();
			}

			return settings;
		}

		/// <summary>
		/// Deletes by Id and returns the object it was given, even if no row matched.
		/// </summary>
		public Settings Delete(Settings settings)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "delete from Settings where Id = @Id";
				cmd.Parameters.AddWithValue("@Id", settings.Id);

				cmd.ExecuteNonQuery();
			}

			return settings;
		}

		/// <summary>
		/// Returns the item with this Id in any state, or null when there is none.
		/// </summary>
		public DatabaseItem GetDatabaseItem(int dbItemId)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "select * from DatabaseItem where Id = @Id";
				cmd.Parameters.AddWithValue("@Id", dbItemId);
				using (SQLiteDataReader r = cmd.ExecuteReader())
				{
					if (r.Read())
					{
						int id = Convert.ToInt32(r["Id"]);
						int database = Convert.ToInt32(r["Database"]);
						String name = Convert.ToString(r["Name"]);
						String phone = Convert.ToString(r["Phone"]);
						String surname = Convert.ToString(r["Surname"]);
						String thirdname = Convert.ToString(r["Thirdname"]);
						int sex = Convert.ToInt32(r["Sex"]);
						DateTime birthday = Convert.ToDateTime(r["Birthday"]);
						DateTime modified = Convert.ToDateTime(r["ModifiedDate"]);
						ItemState state = (ItemState)Convert.ToByte(r["State"]);
						String region = Convert.ToString(r["Region"]);
						String oper = Convert.ToString(r["Operator"]);

						return new DatabaseItem()
						{
							Birthday = birthday,
							Database = database,
							Id = id,
							Name = name,
							Phone = phone,
							Sex = (Sex)sex,
							Surname = surname,
							Thirdname = thirdname,
							ModifiedDate = modified,
							State = state,
							Region = region,
							Operator = oper
						};
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the items of one database with exactly this phone and state. The state is bound
		/// as an int, while the other methods bind it as a byte.
		/// </summary>
		public List<DatabaseItem> GetDatabaseItems(int dbId, String phone, ItemState state = ItemState.Active)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				cmd.CommandText = "select * from DatabaseItem where Database = @Database and Phone = @Phone and State = @State";
				cmd.Parameters.AddWithValue("@Database", dbId);
				// A null phone becomes an empty string, so it matches rows that store an empty
				// phone and never rows where Phone is NULL.
				cmd.Parameters.AddWithValue("@Phone", phone ?? "");
				cmd.Parameters.AddWithValue("@State", (int)state);

				List<DatabaseItem> result = new List<DatabaseItem>();
				using (SQLiteDataReader r = cmd.ExecuteReader())
				{
					while( r.Read())
					{

						int id = Convert.ToInt32(r["Id"]);
						int database = Convert.ToInt32(r["Database"]);
						String name = Convert.ToString(r["Name"]);
						String surname = Convert.ToString(r["Surname"]);
						String thirdname = Convert.ToString(r["Thirdname"]);
						int sex = Convert.ToInt32(r["Sex"]);
						DateTime birthday = Convert.ToDateTime(r["Birthday"]);
						DateTime modified = Convert.ToDateTime(r["ModifiedDate"]);
						String region = Convert.ToString(r["Region"]);
						String oper = Convert.ToString(r["Operator"]);

						// Phone and State are taken from the arguments rather than read back,
						// which is valid because the WHERE clause made them equal.
						result.Add(new DatabaseItem()
						{
							Birthday = birthday,
							Database = database,
							Id = id,
							Name = name, 
							Phone = phone,
							Sex = (Sex)sex,
							Surname = surname,
							Thirdname = thirdname,
							ModifiedDate = modified,
							State = state,
							Region = region,
							Operator = oper

						});
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Counts birthdays across every database and item state, with no State filter.
		/// </summary>
		public int GetBirthdayCount(DateTime today)
		{
			using (SQLiteCommand cmd = CreateCommand())
			{
				// Counts every contact whose stored Birthday ("yyyy-MM-dd ...") has the month and
				// day of today, in any year; a contact with no birthday (MinValue) is not counted.
				cmd.CommandText = "select count(*) from DatabaseItem di where substr(Birthday, 6, 5) = @Day and Birthday > @None";
				// Invariant culture and the MM-dd pattern give a zero-padded month and day, such
				// as "03-07" for month 3, day 7, matching the five characters that substr takes
				// from position 6 of the stored text.
				cmd.Parameters.AddWithValue("@Day", today.ToString("MM-dd", CultureInfo.InvariantCulture));
				cmd.Parameters.AddWithValue("@None", DateTime.MinValue);

				return Convert.ToInt32(cmd.ExecuteScalar());
			}
		}
	}
}
