/*
 * Keeps keyed data in a SQLite file and writes it back to disk on request. InitDb must run first:
 * it sets the database path that the other methods read, creates the folder if missing and runs a
 * fixed sequence of setup statements. Each method opens and disposes its own connection, so that
 * path is the only state shared between calls. The read methods log and return false on failure,
 * while RemoveFromDb logs and rethrows.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;

namespace Quatevia.Druides.MiWig.Transmit.Utils;

public sealed class DruidesLocalDb
{
	private readonly ILogger _log;
	/// <summary>
	/// Null until InitDb assigns it; every other method builds its connection string from this
	/// path.
	/// </summary>
	private string _dbFile;


	public DruidesLocalDb(ILogger<DruidesLocalDb> log)
	{
		_log = log;
	}

	public async Task InitDb(string tmpdir = "/tmp/data")
	{
		if (!Directory.Exists(tmpdir))
		{
			Directory.CreateDirectory(tmpdir);
		}
		_dbFile = Path.Combine(tmpdir, DruidesLiterraux.TransmitDbFileName);

		// ReadWriteCreate lets SQLite create the database file on first use.
		using (var conn = new SqliteConnection("Data Source=" + _dbFile + ";Mode=ReadWriteCreate;"))
	{
		conn.Open();

		using (var im = conn.CreateCommand())
		{
			// The statements run one after another on the same command object, in this order, with
			// the DruidesLiterraux.create statement last.
			im.CommandText = DruidesLiterraux.LockWalAndSync;
			im.Prepare();
			await im.ExecuteNonQueryAsync().ConfigureAwait(false);

			im.CommandText = DruidesLiterraux.EnableWalMode;
			im.Prepare();
			await im.ExecuteNonQueryAsync().ConfigureAwait(false);

			im.CommandText = DruidesLiterraux.InferIntType;
			im.Prepare();
			await im.ExecuteNonQueryAsync().ConfigureAwait(false);

			im.CommandText = DruidesLiterraux.CacheL2WithShareBetweenConn;
			im.Prepare();
			await im.ExecuteNonQueryAsync().ConfigureAwait(false);

			im.CommandText = DruidesLiterraux.LockPageIn10Minutes;
			im.Prepare();
			await im.ExecuteNonQueryAsync().ConfigureAwait(false);

			im.CommandText = DruidesLiterraux.PageSize_50_000;
			im.Prepare();
			await im.ExecuteNonQueryAsync().ConfigureAwait(false);

			im.CommandText = DruidesLiterraux.CacheSize_400Mb;
			im.Prepare();
			await im.ExecuteNonQueryAsync().ConfigureAwait(false);

			im.CommandText = DruidesLiterraux.Pragma_temp_store_memory;
			im.Prepare();
			await im.ExecuteNonQueryAsync().ConfigureAwait(false);

			im.CommandText = DruidesLiterraux.create;
			im.Prepare();
			await im.ExecuteNonQueryAsync().ConfigureAwait(false);
		}
			conn.Close();
		}
	}


	/// <summary>Stores a file's bytes under key, where GetByteArrayFromDbLite reads them back (the newest row wins).</summary>
	public async Task SaveToDbLite(string key, string file)
	{
		using (var conn = new SqliteConnection("Data Source=" + _dbFile + ";Mode=ReadWriteCreate;"))
		{
			conn.Open();
			using (var cmd = conn.CreateCommand())
			{
				cmd.CommandText = "INSERT INTO transmitdata (id, data) VALUES (@id, @data);";
				cmd.Parameters.AddWithValue("@id", key);
				// The whole file is read into memory at once; a missing file throws here, before
				// any row is inserted.
				cmd.Parameters.AddWithValue("@data", File.ReadAllBytes(file));
				await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
			}
		}
	}

	public async Task<bool> GetByteArrayFromDbLite(string key, string outputfile)
	{
		try
	{
		using (var conn = new SqliteConnection("Data Source=" + _dbFile + ";Mode=ReadWriteCreate;"))
		{
			conn.Open();

			using (var cmd = conn.CreateCommand())
			{
				// The key goes between two constant fragments, with each single quote doubled; a
				// null key adds nothing between them.
				cmd.CommandText = DruidesLiterraux.SelectIdAndDataWhereId + key?.Replace("'", "''") + DruidesLiterraux.OrderByDescLimit1;
				using (var reader = await cmd.ExecuteReaderAsync().ConfigureAwait(false))
				{
						if (await reader.ReadAsync().ConfigureAwait(false))
						{
							// Index 1 is the second selected column. FileMode.Create truncates any
							// existing output file before the blob is copied in.
							using (System.IO.Stream blobStream = reader.GetStream(1))
							using (var fileStream = new System.IO.FileStream(outputfile, FileMode.Create))
								await blobStream.CopyToAsync(fileStream);
						}
						else
						{
							_log.LogWarning(DruidesLiterraux.NoDocumentForKey + key + DruidesLiterraux.UnknownDocument);
							// Returning inside the using blocks still disposes the reader and the
							// connection.
							return false;
						}
					}
				}
				conn.Close();
			}
		}
			catch (Exception ex)
			{
				// Any failure, including an open or write error, is logged with its stack trace
				// and reported as false instead of being thrown.
				_log.LogError(DruidesLiterraux.TransmitDbReadError + ex.Message + DruidesLiterraux.StackTraceSeparator + ex.StackTrace);
				return false;
			}

			return true;
	}
	public async Task<bool> GetByteArrayFromDb(string key, string outputfile)
	{
		try
	{
		// File.Copy below does not overwrite, so an existing output file would make it throw.
		if (File.Exists(outputfile)) File.Delete(outputfile);

		using (var conn = new SqliteConnection("Data Source=" + _dbFile + ";Mode=ReadWriteCreate;"))
		{
			conn.Open();

			using (var cmd = conn.CreateCommand())
			{
				cmd.CommandText = DruidesLiterraux.SelectDataWhereId + key?.Replace("'", "''") + DruidesLiterraux.OrderByDescLimit1;
				using (var reader = await cmd.ExecuteReaderAsync().ConfigureAwait(false))
				{
					// The stored bytes are decoded as UTF-8 into a path, and the file at that path
					// is copied to outputfile. This method therefore needs rows that hold a path,
					// not the file contents that SaveToDbLite stores.
					if (await reader.ReadAsync().ConfigureAwait(false))
							File.Copy(new System.Text.UTF8Encoding(false).GetString((byte[])reader[DruidesLiterraux.DataColumn]), outputfile);
					else
					{
						_log.LogWarning(DruidesLiterraux.NoDocumentForKey + key + DruidesLiterraux.UnknownDocument);
						return false;
					}
				}
			}
			conn.Close();
		}
	}
		catch (Exception ex)
	{
			_log.LogError(DruidesLiterraux.TransmitDbReadError + ex.Message + DruidesLiterraux.StackTraceSeparator + ex.StackTrace);
			return false;
	}

	return true;
}
	public async Task RemoveFromDb(string key)
{
	try
	{
		using (var conn = new SqliteConnection("Data Source=" + _dbFile + ";Mode=ReadWriteCreate;"))
		{
			conn.Open();

			using (var cmd = conn.CreateCommand())
			{
				// The key gets the same quote doubling as in the read methods. The delete runs
				// first, then a second constant statement on its own command.
				cmd.CommandText = DruidesLiterraux.DeleteWhereId + key?.Replace("'", "''") + DruidesLiterraux.EndKeyAndWalCheckpoint;
				cmd.Prepare();
				await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
			}

			using (var cmd = conn.CreateCommand())
			{
				cmd.CommandText = DruidesLiterraux.WalCheckpointTruncate;
				cmd.Prepare();
				await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
			}
			conn.Close();
		}
		}
		catch (Exception exception)
		{
			// The error is logged and then rethrown, so callers see it, unlike the read methods,
			// which return false.
			_log.LogError(exception, exception.Message);
			throw;
		}
	}
}
