/*
 * Keeps a SQLite log file with one header table and one table of captured entries, and reads such
 * files back. When the base logging state becomes Started, the handler opens the file and creates
 * both tables. It then appends any trailing columns an older file lacks and prepares two reusable
 * insert commands. With UseTransaction on, it also starts a background thread that flushes queued
 * entries and comment updates every five seconds in one transaction. All access to the queues, the
 * flush and cleanup is serialized on the `_queue` lock. Static helpers open their own connection
 * to count, read, update or check a file, and build query strings that page through one channel's
 * entries.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Data;
using System.Globalization;
using System.Data.SQLite;
using System.Data.Common;
using System.ComponentModel;
using System.Collections.Generic;

using Talrenix.Communications;
using Talrenix.Database;
using Talrenix.Cqs.Protocol;
using Talrenix.Communications.Logging;

namespace Talrenix.Cqs.Library
{
	public class CqsDbLog : Logging
	{
		#region Fields
		/// <summary>
		/// Written into the header's log-version column on each header insert; ParseHeader reads it
		/// back only when the header row has all six columns.
		/// </summary>
		private const float FileVersion = 3f;

		/// <summary>
		/// Entry timestamps are stored as text in this form, which also compares in time order as
		/// plain text, as BuildQueryByDateTime's `&gt;=` test needs.
		/// </summary>
		private const string DateFormatDashes = "yyyy-MM-dd HH:mm:ss";
		/// <summary>
		/// Fallback format for Parse after dashes in a stored timestamp have been replaced with
		/// slashes.
		/// </summary>
		private const string DateFormatSlashes = "yyyy/MM/dd HH:mm:ss";
		private const string DateFormat_enUS = "MM/dd/yyyy HH:mm:ss";

		/// <summary>
		/// Milliseconds the write thread sleeps between flushes, outside the lock, so Append can
		/// enqueue meanwhile.
		/// </summary>
		private const int TimerTimeout = 5000;
		private const string TableHeader = "fv_header";
		public const string TableLogData = "fv_log";

		/// <summary>
		/// The order must match ColIDHeader, whose values index this array and the reader's column
		/// ordinals; with "@" removed, each name is the column name used by ALTER TABLE.
		/// </summary>
		private static readonly string[] ColNamesHead = { "@datetime", "@ProductID", "@SoftVer", "@FirmVer", "@ProtVer", "@LogVer" };
		private static readonly string[] ColTypesHead = { "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "FLOAT" };

		/// <summary>
		/// The order must match ColumnIDLog. Because id is INTEGER PRIMARY KEY, SQLite uses it as
		/// the rowid, and Append supplies it explicitly from `_count`.
		/// </summary>
		private static readonly string[] ColNamesLog = { "@id", "@datetime", "@comment", "@channel_settings", "@input_settings", "@output_settings", "@device_settings", "@capture_data", "@channel_name", "@PartNumber" };
		private static readonly string[] ColTypesLog = { "INTEGER PRIMARY KEY", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT" };

		/// <summary>
		/// Values are positions both in ColNamesHead and in the columns returned by SELECT * on the
		/// header table; FieldCount equals the full column count, 6.
		/// </summary>
		private enum ColIDHeader
		{
			DateStamp,
			ProductID,
			SoftVersion,
			FirmVersion,
			ProtocolVersion,
			LogVersion,
			FieldCount,
		}

		/// <summary>
		/// Values are positions in ColNamesLog and in reader columns of the log table; FieldCount
		/// equals the full column count, 10.
		/// </summary>
		private enum ColumnIDLog
		{
			ID,
			DTime,
			Comment,
			ChanSet,
			InputSet,
			OutputSet,
			DeviceSet,
			RunCurve,
			ChanName,
			PartNo,
			FieldCount,
		}

		/// <summary>
		/// Opened on Started and closed and set to null in CleanUp; DumpToDatabase writes only
		/// while it is non-null and open.
		/// </summary>
		private SQLiteConnection _c;
		/// <summary>
		/// Entries waiting for the write thread; the queue also serves as the lock guarding both
		/// queues, the flush and cleanup.
		/// </summary>
		private readonly Queue<CqsLogEntry> _queue = new Queue<CqsLogEntry>();
		/// <summary>
		/// Prepared UPDATE commands, run after the queued inserts in the same transaction, so an
		/// update for a still-queued entry finds its row.
		/// </summary>
		private readonly Queue<DbCommand> _commentqueue = new Queue<DbCommand>();
		private DbCommand _cmdinsert;
		private DbCommand _cmdinsertHeader;
		/// <summary>
		/// Last id handed out, seeded from the row count on start: a file with 12 rows gives the
		/// next appended entry id 13.
		/// </summary>
		private int _count;
		private bool _usetrans = true;
		private bool _running;
		/// <summary>
		/// Last entry appended per zero-based channel index, so a later comment can be attached to
		/// it by id.
		/// </summary>
		private Dictionary<int, CqsLogEntry> _previousentries = new Dictionary<int, CqsLogEntry>( );

		/// <summary>
		/// Read on Started to decide whether the write thread starts, and on each Append to choose
		/// between queueing and inserting at once.
		/// </summary>
		public bool UseTransaction
		{
			get => _usetrans;
			set => _usetrans = value;
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Registers CqsDbLike with SQLite once per process, before any instance opens a
		/// connection.
		/// </summary>
		static CqsDbLog()
		{
			SQLiteFunction.RegisterFunction(typeof(CqsDbLike));
		}

		/// <summary>
		/// Start and Stop on the base drive table setup and cleanup through this subscription; Path
		/// comes from the argument given to the base.
		/// </summary>
		public CqsDbLog(string path) : base(path)
		{
			StateChanged += OnStateChanged;
		}
		#endregion

		#region IDisposable
		/// <summary>
		/// Unsubscribes before cleanup so no later state change reopens the connection.
		/// </summary>
		public override void Dispose()
		{
			StateChanged -= OnStateChanged;
			CleanUp();
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Runs under the queue lock so it cannot interleave with a flush. Clearing `_running` ends
		/// the write thread at its next loop check, and the last flush runs while the connection is
		/// still open. A later call finds `_c` null, so it neither writes nor closes the connection
		/// again.
		/// </summary>
		private void CleanUp()
		{
			lock (_queue)
			{
				_running = false;
				DumpToDatabase();
				if (_cmdinsert != null)
				{
					_cmdinsert.Dispose();
				}
				if (_cmdinsertHeader != null)
				{
					_cmdinsertHeader.Dispose();
				}

				if (_c != null)
				{
					_c.Close();
					_c.Dispose();
					_c = null;
				}
			}
		}
		#endregion

		protected override void OnObjectParsed(object sender, object o)
		{
			// Empty for now
		}

		#region Event Handler
		private void OnStateChanged(object sender, LogState state)
		{
			switch (state)
			{
				case LogState.Started:
				{
					// Ensures the file exists before the connection opens it.
					if (!File.Exists(Path))
					{
						SQLiteConnection.CreateFile(Path);
					}

					// The synchronous setting is off, so commits do not wait for the disk to sync.
					_c = new SQLiteConnection($@"Synchronous=OFF;Data Source={Path}");
					_c.Open();
					using (var cmd = _c.CreateCommand())
					{
						// The creation statement is built by DbMethods from the header names and
						// types.
						cmd.CommandText = DbMethods.GetTableCreator(DatabaseType.SQLite, TableHeader, ColNamesHead,
																	ColTypesHead);
						cmd.ExecuteNonQuery();
					}
					// Adds each missing trailing column by position: a header table with 5 columns
					// gains only LogVer FLOAT. A failed count returns Int32.MaxValue, so the loop
					// adds nothing.
					Int32 colCountHeader = ColumnHeaderCount(_c, Path);
					for (; colCountHeader < ColNamesHead.Length; colCountHeader++)
					{
						using (var cmd = _c.CreateCommand())
						{
							cmd.CommandText = string.Format("ALTER TABLE {0} ADD {1} {2}", TableHeader,
															ColNamesHead[colCountHeader].Replace("@", ""),
															ColTypesHead[colCountHeader]);
							cmd.ExecuteNonQuery();
						}
					}
					// Created once and reused for each header insert; only parameter values change
					// per call.
					_cmdinsertHeader = _c.CreateCommand();
					_cmdinsertHeader.SetInsertInto(TableHeader, ColNamesHead, null);

					using (var cmd = _c.CreateCommand())
					{
						cmd.CommandText = DbMethods.GetTableCreator(DatabaseType.SQLite, TableLogData, ColNamesLog,
																			ColTypesLog);
						cmd.ExecuteNonQuery();
					}
					// Same by-position column upgrade for the log table, for example adding
					// PartNumber to a file that has nine columns.
					Int32 colCount = ColumnCount(_c, Path);
					for (; colCount < ColNamesLog.Length; colCount++)
					{
						using (var cmd = _c.CreateCommand())
						{
							cmd.CommandText = string.Format("ALTER TABLE {0} ADD {1} {2}", TableLogData,
															ColNamesLog[colCount].Replace("@", ""),
															ColTypesLog[colCount]);
							cmd.ExecuteNonQuery();
						}
					}
					// Continues ids after the existing rows; a missing or unreadable table counts
					// as 0, so ids start at 1.
					_count = Count(_c);
					_cmdinsert = _c.CreateCommand();
					_cmdinsert.SetInsertInto(TableLogData, ColNamesLog, null);

					// Clears the channel map so comments cannot target entries from an earlier
					// session.
					_previousentries.Clear( );

					// `_running` keeps a second start from launching another thread while one is
					// still looping.
					if (_usetrans && !_running)
					{
						_running = true;
						new Thread(WriteThread) { Name = @"CfmDbLog.WriteThread", IsBackground = true }.Start();
					}
				}
				break;
				// Both Stopping and Stopped flush and close; after the first call, `_c` is null
				// and the second call writes nothing.
				case LogState.Stopping:
				case LogState.Stopped:
				CleanUp();
				break;
			}
		}
		#endregion

		#region Write
		/// <summary>
		/// Takes the lock only for the flush and sleeps outside it, so appends are never blocked
		/// for the whole interval.
		/// </summary>
		private void WriteThread()
		{
			while (_running)
			{
				lock (_queue)
				{
					DumpToDatabase();
				}

				Thread.Sleep(TimerTimeout);
			}
		}

        /// <summary>
        /// Callers must hold the `_queue` lock. It does nothing when the connection is missing or
        /// closed or both queues are empty. Otherwise, inserts go first and comment updates follow,
        /// all committed together. A failing update is skipped and disposed while the rest still
        /// commit.
        /// </summary>
        private void DumpToDatabase()
        {
                if (_c != null && _c.State == ConnectionState.Open && (_queue.Count > 0 || _commentqueue.Count > 0))
                {
                    using (var trans = _c.BeginTransaction())
                    {
                        while (_queue.Count > 0)
                        {
                            var e = _queue.Dequeue();
                            // SetInsertCommand catches its own errors, so one bad entry is dropped
                            // without aborting the batch.
                            SetInsertCommand(e, trans);
                        }

                        while (_commentqueue.Count > 0)
                        {
                            var cmd = _commentqueue.Dequeue();
                            try
                            {
                                cmd.Transaction = trans;
                                cmd.ExecuteNonQuery();
                            }
                            catch
                            {
                            }
                            finally
                            {
                                cmd.Dispose();
                            }
                        }

                        trans.Commit();
                    }
                }
        }
        #endregion

        /// <summary>
        /// Every parameter is reset to DBNull first, so a setting absent from this entry stores
        /// NULL rather than the previous entry's value. A null transaction means a direct insert.
        /// Any exception drops this entry silently.
        /// </summary>
        private void SetInsertCommand(CqsLogEntry e, DbTransaction t)
		{
			try
			{
				_cmdinsert.Transaction = t;
				foreach (DbParameter p in _cmdinsert.Parameters) p.Value = DBNull.Value;
				_cmdinsert.Parameters[ColNamesLog[(Int32)ColumnIDLog.ID]].Value = e.Id;
				_cmdinsert.Parameters[ColNamesLog[(Int32)ColumnIDLog.ChanName]].Value = e.ChannelName;
				var dt = e.DateTime.ToString(DateFormatDashes);
				_cmdinsert.Parameters[ColNamesLog[(Int32)ColumnIDLog.DTime]].Value = dt;
				// A null comment is stored as an empty string, which Parse needs because it reads
				// the comment with GetString and no null check.
				_cmdinsert.Parameters[ColNamesLog[(Int32)ColumnIDLog.Comment]].Value =
					string.IsNullOrEmpty(e.Comment) ? "" : e.Comment;
				if (e.ChannelSettings != null)
				{
					_cmdinsert.Parameters[ColNamesLog[(Int32)ColumnIDLog.ChanSet]].Value =
						e.ChannelSettings.Response.ToBytes();
				}
				if (e.InputSettings != null)
				{
					_cmdinsert.Parameters[ColNamesLog[(Int32)ColumnIDLog.InputSet]].Value =
						e.InputSettings.Response.ToBytes();
				}
				if (e.OutputSettings != null)
				{
					_cmdinsert.Parameters[ColNamesLog[(Int32)ColumnIDLog.OutputSet]].Value =
						e.OutputSettings.Response.ToBytes();
				}
				if (e.DeviceSettings != null)
				{
					_cmdinsert.Parameters[ColNamesLog[(Int32)ColumnIDLog.DeviceSet]].Value =
						e.DeviceSettings.Response.ToBytes();
				}
				if (e.RunCurve != null)
				{
					_cmdinsert.Parameters[ColNamesLog[(Int32)ColumnIDLog.RunCurve]].Value = e.RunCurve.ToBytes();
				}
                
                // The part number is set even when null; a null value leaves the column unset.
                _cmdinsert.Parameters[ColNamesLog[(Int32)ColumnIDLog.PartNo]].Value = e.PartNumber;
                
                _cmdinsert.ExecuteNonQuery();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Needs the connection opened by Started. Commit happens inside SetInsertHeader, so if the
		/// insert throws, disposing the uncommitted transaction leaves no row.
		/// </summary>
		public void WriteHeader()
		{
			using (var trans = _c.BeginTransaction())
			{
				SetInsertHeader(trans);
			}
		}

		/// <summary>
		/// Fields come from the shared LogHeaderObject. Parameters are not reset here, so an empty
		/// field leaves whatever value the command already held.
		/// </summary>
		private void SetInsertHeader(DbTransaction trans)
		{
			try
			{
				_cmdinsertHeader.Transaction = trans;
				if (!string.IsNullOrEmpty(LogHeaderObject.DateStamp))
				{
					_cmdinsertHeader.Parameters[ColNamesHead[(Int32)ColIDHeader.DateStamp]].Value =
						LogHeaderObject.DateStamp;
				}
				if (!string.IsNullOrEmpty(LogHeaderObject.FirmwareVersion))
				{
					_cmdinsertHeader.Parameters[ColNamesHead[(Int32)ColIDHeader.FirmVersion]].Value =
						LogHeaderObject.FirmwareVersion;
				}
				if (!string.IsNullOrEmpty(LogHeaderObject.ProductID))
				{
					_cmdinsertHeader.Parameters[ColNamesHead[(Int32)ColIDHeader.ProductID]].Value =
						LogHeaderObject.ProductID;
				}
				if (!string.IsNullOrEmpty(LogHeaderObject.ProtocolVersion))
				{
					_cmdinsertHeader.Parameters[ColNamesHead[(Int32)ColIDHeader.ProtocolVersion]].Value =
						LogHeaderObject.ProtocolVersion;
				}
				if (!string.IsNullOrEmpty(LogHeaderObject.SoftwareVersion))
				{
					_cmdinsertHeader.Parameters[ColNamesHead[(Int32)ColIDHeader.SoftVersion]].Value =
						LogHeaderObject.SoftwareVersion;
				}
				_cmdinsertHeader.Parameters[ColNamesHead[(Int32)ColIDHeader.LogVersion]].Value = FileVersion;
				_cmdinsertHeader.ExecuteNonQuery();
				trans.Commit();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Interlocked gives each caller a distinct, increasing id even across threads; the
		/// timestamp is local time.
		/// </summary>
		public void Append(CqsLogEntry entry)
		{
			var count = Interlocked.Increment(ref _count);
			entry.Id = count;
			entry.DateTime = DateTime.Now;

			if (_usetrans)
			{
				// queue off the transaction and app, so that's it's picked up from the other thread
				lock (_queue)
				{
					_queue.Enqueue(entry);
				}
			}
			else
			{
				SetInsertCommand(entry, null);
			}

			if ( entry.ChannelSettings != null )
			{
				// Keyed by zero-based index: channel 1 is stored at key 0, matching the
				// channelIndex that the comment overload receives.
				_previousentries[ entry.ChannelSettings.Channel - 1 ] = entry;
			}
		}

		/// <summary>
		/// Does nothing unless an entry was appended for this zero-based channel in this session.
		/// Otherwise it updates the comment in memory and updates the row with that entry's id,
		/// either queued behind pending inserts or run at once.
		/// </summary>
		public void Append(string comment, byte channelIndex)
		{
			if (_previousentries.ContainsKey( channelIndex ) )
			{
				var logEntry = _previousentries[channelIndex];
				if (logEntry != null)
				{
					logEntry.Comment = comment;

					var dbCommand = _c.CreateCommand( );

					dbCommand.SetUpdate( TableLogData, "comment", comment, 
						"id", 
						logEntry.Id.ToString( ) );

					if (_usetrans)
					{
						lock (_queue)
						{
							_commentqueue.Enqueue( dbCommand );
						}
					}
					else
					{
						dbCommand.ExecuteNonQuery( );
						dbCommand.Dispose( );
					}
				}
			}
		}

		/// <summary>
		/// All updates share one transaction on a separate connection. An exception escapes before
		/// Commit, so disposing the transaction applies none of them.
		/// </summary>
		internal static void UpdateComments(string path, params ILogComment[] entries)
		{
			using (DbConnection dbconn = new SQLiteConnection($@"Synchronous=OFF;Data Source={path}"))
			{
				dbconn.Open();
				using (var trans = dbconn.BeginTransaction())
				{
					foreach (var t in entries)
					{
						using (var cmd = dbconn.CreateCommand())
						{
							cmd.Transaction = trans;
							cmd.SetUpdate(TableLogData, "comment", t.Comment,
											 "id", t.Id.ToString());
							cmd.ExecuteNonQuery();
						}
					}
					trans.Commit();
				}
				dbconn.Close();
			}
		}

		public static int Count(string path)
		{
			using (var dbconn = new SQLiteConnection($@"Synchronous=OFF;Data Source={path}"))
			{
				dbconn.Open();
				return Count(dbconn);
			}
		}

		/// <summary>
		/// Returns 0 when the table is missing or the query fails, which also makes a fresh file
		/// start ids at 1.
		/// </summary>
		public static int Count(SQLiteConnection c)
		{
			try
			{
				using (var cmd = c.CreateCommand())
				{
					cmd.CommandText = $@"SELECT COUNT(id) FROM {TableLogData}";
					return Convert.ToInt32(cmd.ExecuteScalar());
				}
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// Reads every log row and, if asked, the header rows. Cancellation stops early and returns
		/// the rows read so far. A parse error is rethrown and caught by the outer catch, which
		/// also returns the partial list. logHeader stays null when no header row exists.
		/// </summary>
		public static List<CqsLogEntry> Read(string path, bool readHeader, out LogHeader logHeader, object sender = null)
		{
			logHeader = null;
			var worker = sender as BackgroundWorker;
			// ParseHeader writes into this shared object, so it must exist before the header is
			// read.
			if (LogHeaderObject == null)
			{
				LogHeaderObject = new LogHeader();
			}
			var entries = new List<CqsLogEntry>();
			try
			{
				using (var c = DbMethods.GetConnection(DatabaseType.SQLite, path))
				{
					c.Open();

					var count = Count((SQLiteConnection)c);
					using (var cmd = c.CreateCommand())
					{
						cmd.CommandText = "SELECT * FROM fv_log";
						using (var r = cmd.ExecuteReader())
						{
							float rowsRead = 0;
							var oldpercent = 0;
							while (r.Read())
							{
								if (worker != null && worker.CancellationPending)
								{
									break;
								}
								try
								{
									var e = Parse(r);
									entries.Add(e);

									if (worker != null && count > 0)
									{
										rowsRead++;
										// Progress is reported only when the percentage changes to
										// a multiple of 10: with count 200, row 20 reports 10 and
										// rows 21 to 39 report nothing.
										var newpercent = (int) ((rowsRead*100)/count);
										if ((oldpercent != newpercent) && (newpercent%10 == 0))
										{
											worker.ReportProgress(newpercent);
										}
										oldpercent = newpercent;
									}
								}
								catch (Exception)
								{
									throw;
								}
							}
						}
					}

					if (readHeader)
					{
						using (var cmd = c.CreateCommand())
						{
							cmd.CommandText = "SELECT * FROM fv_header";
							using (var r = cmd.ExecuteReader())
							{
								while (r.Read())
								{
									try
									{
										ParseHeader(r);
										// Each header row overwrites the shared object, so with
										// several rows the last one wins.
										logHeader = LogHeaderObject;
									}
									catch (Exception)
									{
										throw;
									}
								}
							}
						}
					}
					c.Close();
				}
			}
			catch
			{
			}
			FillAdcValue(entries);
			return entries;
		}

		// This is the popular kid compared to the similarly functioned "Read" above.
		// a query of type: string query = string.Format( "SELECT * FROM {0} WHERE id >= {1} AND id <= {2} ORDER BY id LIMIT 100", DbLog.TableLogData, id1, id2 );
		// Needs to be supplied.
		// specify value numRecs > 0 to indicate the recordcount to use for the progress bar
		public static List<CqsLogEntry> ReadQuery(string path,
												  bool readHeader, string query,
												  out int maxRecs, out LogHeader logHeader, object sender = null,
												  int numRecs = -1)
		{
			// Runs the caller's query instead of reading all rows; numRecs replaces the row count
			// as the progress denominator.
			maxRecs = -1;
			logHeader = null;
			var worker = sender as BackgroundWorker;
			var entries = new List<CqsLogEntry>();
			try
			{
				using (var c = DbMethods.GetConnection(DatabaseType.SQLite, path))
				{
					c.Open();

					using (var cmd = c.CreateCommand())
					{
						cmd.CommandText = query;
						using (var r = cmd.ExecuteReader())
						{
							float rowsRead = 0;
							var oldpercent = 0;
							while (r.Read())
							{
								if (worker != null && worker.CancellationPending)
								{
									break;
								}
								try
								{
									var e = Parse(r);
									entries.Add(e);

									// With the default numRecs of -1, no progress is reported at
									// all.
									if (worker != null && numRecs > 0)
									{
										rowsRead++;
										var newpercent = (int) ((rowsRead*100)/numRecs);

										if ((oldpercent != newpercent) && (newpercent%10 == 0))
										{
											worker.ReportProgress(newpercent);
										}
										oldpercent = newpercent;
									}
								}
								catch (Exception)
								{
									throw;
								}
							}
						}
					}

					if (readHeader)
					{
						using (var cmd = c.CreateCommand())
						{
							cmd.CommandText = "SELECT * FROM fv_header";
							using (var r = cmd.ExecuteReader())
							{
								while (r.Read())
								{
									try
									{
										ParseHeader(r);
										logHeader = LogHeaderObject;
									}
									catch (Exception)
									{
										throw;
									}
								}
							}
						}
					}
					c.Close();
				}
			}
			catch
			{
			}
			return entries;
		}

		/// <summary>
		/// The first GetBytes call, with a null buffer, returns the value's length; the second
		/// copies that many bytes. Any read failure yields null.
		/// </summary>
		private static byte[] ParseBytes(DbDataReader r, int ordinal)
		{
			try
			{
				var buffer = new byte[r.GetBytes(ordinal, 0, null, 0, 0)];
				r.GetBytes(ordinal, 0, buffer, 0, buffer.Length);
				return buffer;
			}
			catch
			{
			}
			return null;
		}

		/// <summary>
		/// Reads the raw bytes the same way, then turns them into a string with CommOps.GetString
		/// for the settings response constructors.
		/// </summary>
		private static string ParseString(DbDataReader r, int ordinal)
		{
			try
			{
				var buffer = new byte[r.GetBytes(ordinal, 0, null, 0, 0)];
				r.GetBytes(ordinal, 0, buffer, 0, buffer.Length);
				return CommOps.GetString(buffer);
			}
			catch
			{
			}
			return null;
		}

		/// <summary>
		/// Reads by fixed ordinals, so the table's column order must match ColIDHeader, which ALTER
		/// TABLE keeps by appending in that order. NULL columns leave earlier values in place, and
		/// the log version is read only when all six columns exist.
		/// </summary>
		private static void ParseHeader(DbDataReader dr)
		{
			if (!dr.IsDBNull((Int32)ColIDHeader.DateStamp))
			{
				LogHeaderObject.DateStamp = dr.GetString((Int32)ColIDHeader.DateStamp);
			}
			if (!dr.IsDBNull((Int32)ColIDHeader.FirmVersion))
			{
				LogHeaderObject.FirmwareVersion = dr.GetString((Int32)ColIDHeader.FirmVersion);
			}
			if (!dr.IsDBNull((Int32)ColIDHeader.ProductID))
			{
				LogHeaderObject.ProductID = dr.GetString((Int32)ColIDHeader.ProductID);
			}
			if (!dr.IsDBNull((Int32)ColIDHeader.ProtocolVersion))
			{
				LogHeaderObject.ProtocolVersion = dr.GetString((Int32)ColIDHeader.ProtocolVersion);
			}
			if (!dr.IsDBNull((Int32)ColIDHeader.SoftVersion))
			{
				LogHeaderObject.SoftwareVersion = dr.GetString((Int32)ColIDHeader.SoftVersion);
			}
			if (dr.FieldCount == (Int32)ColIDHeader.FieldCount)
			{
				LogHeaderObject.LogFileVersion = dr.GetFloat((Int32)ColIDHeader.LogVersion);
			}
		}

		private static CqsLogEntry Parse(DbDataReader dr)
		{
			var e = new CqsLogEntry();

			// Ordinals follow ColumnIDLog, matching the column order that creation and ALTER TABLE
			// produce.
			e.Id = dr.GetInt32((Int32)ColumnIDLog.ID);

			DateTime dttest;
			var datestr = dr.GetString((Int32)ColumnIDLog.DTime);
			// Tries a general en-US parse first. If that fails, dashes become slashes and the
			// exact slash format is tried, and if that fails too, DateTime keeps its default.
			if (DateTime.TryParse(datestr, CultureInfo.CreateSpecificCulture("en-US"), DateTimeStyles.None, out dttest))
			{
				e.DateTime = dttest;
			}
			else
			{
				// try to replace it
				datestr = datestr.Replace('-', '/');
				if (DateTime.TryParseExact(datestr, DateFormatSlashes, CultureInfo.InvariantCulture, DateTimeStyles.None, out dttest))
				{
					e.DateTime = dttest;
				}
			}

			e.Comment = dr.GetString((Int32)ColumnIDLog.Comment);
			if (!dr.IsDBNull((Int32)ColumnIDLog.ChanSet))
			{
				e.ChannelSettings = (new ChannelSettingsResponse(ParseString(dr, (Int32)ColumnIDLog.ChanSet))).Settings;
			}
			if (!dr.IsDBNull((Int32)ColumnIDLog.InputSet))
			{
				e.InputSettings = (new InputSettingsResponse(ParseString(dr, (Int32)ColumnIDLog.InputSet))).Settings;
			}
			if (!dr.IsDBNull((Int32)ColumnIDLog.OutputSet))
			{
				e.OutputSettings = (new OutputSettingsResponse(ParseString(dr, (Int32)ColumnIDLog.OutputSet))).Settings;
			}
			if (!dr.IsDBNull((Int32)ColumnIDLog.DeviceSet))
			{
				e.DeviceSettings = (new DeviceSettingsResponse(ParseString(dr, (Int32)ColumnIDLog.DeviceSet))).Settings;
			}
			// There is no NULL check here; ParseBytes returning null means the entry gets no
			// curve.
			byte[] curve = ParseBytes(dr, (Int32)ColumnIDLog.RunCurve);
			if (curve != null)
			{
				e.RunCurve = (ResponseParser.Curve(curve));
			}
			
			// Channel name and part number are read only when the table has those columns, so
			// files with fewer columns still parse.
			if ((Int32)ColumnIDLog.ChanName < dr.FieldCount)
			{
				if (!dr.IsDBNull((Int32)ColumnIDLog.ChanName))
				{
					e.ChannelName = dr.GetString((Int32)ColumnIDLog.ChanName);
				}
			}

            if ((Int32)ColumnIDLog.PartNo < dr.FieldCount)
            {
                if (!dr.IsDBNull((Int32)ColumnIDLog.PartNo))
                {
                    e.PartNumber = dr.GetString((Int32)ColumnIDLog.PartNo);
                }
            }

            return e;
		}

		/// <summary>
		/// Start raises Started, which creates the tables and sets the next id. Append overwrites
		/// each entry's Id and DateTime, so copies continue after the target file's row count. Stop
		/// flushes and closes, and any exception returns false.
		/// </summary>
		public static bool Write(string path, List<CqsLogEntry> entries)
		{
			try
			{
				using (var log = new CqsDbLog(path))
				{
					log.Start();

					foreach (var e in entries)
					{
						log.Append(e);
					}
					log.Stop();
				}
				return true;
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// Checks only the row with id 1. It returns false when that row is missing, has no device
		/// settings, or any step throws.
		/// </summary>
		public static bool IsLogFileCompatible(string path, UInt16 protocolVersion)
		{
			try
			{
				using (var c = DbMethods.GetConnection(DatabaseType.SQLite, path))
				{
					c.Open();
					using (var cmd = c.CreateCommand())
					{
						cmd.CommandText = $@"SELECT * FROM {TableLogData} WHERE id = 1";
						using (var r = cmd.ExecuteReader())
						{
							while (r.Read())
							{
								var entry = Parse(r);
								return entry.DeviceSettings.ProtocolVersion == protocolVersion;
							}
						}
					}
				}
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// A failure returns Int32.MaxValue so the caller's column-adding loop adds nothing.
		/// </summary>
		public static int ColumnHeaderCount(DbConnection c, string path)
		{
			try
			{
				using (var cmd = c.CreateCommand())
				{
					cmd.CommandText = $@"SELECT * FROM {TableHeader}";
					using (var r = cmd.ExecuteReader())
					{
						return r.FieldCount;
					}
				}
			}
			catch
			{
			}
			return Int32.MaxValue;
		}

		public static int ColumnCount(DbConnection c, string path)
		{
			try
			{
				using (var cmd = c.CreateCommand())
				{
					cmd.CommandText = $@"SELECT * FROM {TableLogData} WHERE id = 1";
					using (var r = cmd.ExecuteReader())
					{
						return r.FieldCount;
					}
				}
			}
			catch
			{
			}
			return Int32.MaxValue;
		}

		// Not to be confused with 'id' column
		// its a seperate column entitled 'channel_settings'.
		// channel_settings:
		// 1 = PF_*
		// 2 = channel number
		public static string BuildQueryGetFirstLast(int recLimit, int chanNumber, bool first = true)
		{
			// ASC returns the earliest matching records, DESC the latest.
			var ord = first ? " ASC " : " DESC ";
			var s = new StringBuilder();
			s.Append($@"SELECT * FROM ");
			s.Append(TableLogData);
			// SUBSTR is 1-based: characters 2 to 6 of channel_settings are compared with "PF_1"
			// plus the channel number, so chanNumber 3 gives 'PF_13'.
			s.Append(@" WHERE (SUBSTR([channel_settings],2,5) LIKE 'PF_1");
			s.Append(chanNumber);
			s.Append(@"')");
			s.Append(@" ORDER BY id ");
			s.Append(ord);
			s.Append(@" LIMIT ");
			s.Append(recLimit);

			return s.ToString();
		}

		public static string BuildQueryByID(int idOffset, int recLimit, int chanNumber, bool greater = true, bool idEqualto = false)
		{
			// Example: idOffset 50 gives "id > 50" ascending; greater false with idEqualto true
			// gives "id <= 50" descending.
			var orEqual = idEqualto ? @"= " : @" ";
			var comparison = greater ? @" >" + orEqual : @" <" + orEqual;
			var ord = greater ? " ASC " : " DESC ";
			var s = new StringBuilder();
			s.Append($@"SELECT * FROM ");
			s.Append(TableLogData);
			s.Append(@" WHERE (id");
			s.Append(comparison);
			s.Append(idOffset);
			s.Append(@" AND SUBSTR([channel_settings],2,5) LIKE 'PF_1");
			s.Append(chanNumber);
			s.Append(@"')");
			s.Append(@" ORDER BY id ");
			s.Append(ord);
			s.Append(@" LIMIT ");
			s.Append(recLimit);

			return s.ToString();
		}

		public static string BuildQueryByDateTime(string datestring, int recLimit, int chanNumber)
		{
			var s = new StringBuilder();
			s.Append($@"SELECT * FROM ");
			s.Append(TableLogData);
			s.Append(@" WHERE ( datetime >= '");
			// Single quotes are doubled so the date stays inside its SQL literal; it must use the
			// stored dash format for the text comparison to follow time order.
			s.Append(datestring?.Replace("'", "''"));
			s.Append(@"' AND SUBSTR([channel_settings],2,5) LIKE 'PF_1");
			s.Append(chanNumber);
			// The trailing % also lets the pattern match when nothing follows the channel number;
			// this query has no ORDER BY.
			s.Append(@"%')");
			s.Append(@" LIMIT ");
			s.Append(recLimit);

			return s.ToString();
		}

		public static void FillAdcValue(IEnumerable<CqsLogEntry> entries)
		{
		}
	}
}
