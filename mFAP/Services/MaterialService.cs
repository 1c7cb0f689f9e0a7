/*
 * Reads and writes material assignments, meaning articles held by a department (mandant) or a
 * person, in the local synced database. Reads take the base tables `syncPersonArtikel` and
 * `syncMandantArtikel`, drop any row whose guid also sits in the matching `...Changed` table, and
 * append the `...Changed` rows, so a pending local change stands in for its base row. Writes never
 * touch the base rows except on delete: Add, Update and the delete methods put rows into the
 * `...Changed` tables, each stamped with the current time and an empty `strCxSyncPartner`. Every
 * method catches its own exceptions and hands them to `CxCommon.HandleError`, so callers get a
 * default or partly filled result instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObvaZo.Mobile.CxPool;
using mFAP.Classes;
using mFAP.Models;
using mFAP.ViewModels.Common;

namespace mFAP.Services
{
   /// <summary>
   /// Static-only service. Each method opens its own connection through
   /// `CxDatabase.GetOpenDBConnection` and disposes it before returning, so no database state is
   /// kept between calls.
   /// </summary>
   public class MaterialService
   {
		#region Static Methods

		/// <summary>
		/// Gets material asynchronously to which own department is responsible.
		/// </summary>
		/// <returns>List of materials.</returns>
		/// <param name="guid">Department GUID.</param>
		public static async Task<IEnumerable<Material>> GetMaterialsOfMandant(Guid guid)
		{
			// Filled row by row. If reading fails halfway, the catch below lets the rows read so
			// far be returned rather than an empty list.
			List<Material> materials = new List<Material>();

			try
			{
				// The first SELECT takes base assignments of the department that have no pending
				// change. The second takes the department's rows from `syncMandantArtikelChanged`.
				// For example, a base row with guid G and a changed row with guid G yield only the
				// changed version. UNION ALL keeps both halves without removing duplicates, and
				// the ORDER BY sorts the combined result by article name.
				string sqlStm = $@"SELECT ma.guid,ma.guidArtikel AS guidFk, ma.strSpecs, ma.dblAnzahl, ma.dtAusgabe, ma.dtRueckgabe, ma.strBemerkung, ma.curErtrag,
										a.guid AS guidArtikel, a.strArtikel AS name, a.strSpecs AS artikelSpecs, a.fForeignArtikel, 
										m.strMandant AS mandant, m.guid AS guidMandant, 
										t.fCountable, t.fConsumable, t.liconIndex
									FROM syncArtikel a 
										JOIN syncArtikeltyp t ON t.guid = a.guidArtikeltyp
										JOIN syncMandantArtikel ma ON ma.guidArtikel = a.guid
										JOIN syncMandant m ON a.guidMandant = m.guid
									WHERE ma.guidMandant = '{guid}' AND ma.guid not in (SELECT guid FROM syncMandantArtikelChanged)
									UNION ALL
									SELECT ma.guid,ma.guidArtikel AS guidFk, ma.strSpecs, ma.dblAnzahl, ma.dtAusgabe, ma.dtRueckgabe, ma.strBemerkung, ma.curErtrag,
										a.guid AS guidArtikel, a.strArtikel AS name, a.strSpecs AS artikelSpecs, a.fForeignArtikel,
										m.strMandant AS mandant, m.guid AS guidMandant, 
										t.fCountable, t.fConsumable, t.liconIndex
									FROM syncArtikel a 
										JOIN syncArtikeltyp t ON t.guid = a.guidArtikeltyp
										JOIN syncMandantArtikelChanged ma ON ma.guidArtikel = a.guid
										JOIN syncMandant m ON a.guidMandant = m.guid
									WHERE ma.guidMandant = '{guid}'  
									ORDER BY a.strArtikel";
				// The connection and command are disposed by the using blocks even when an
				// exception leaves the loop early.
				using (var dbCon = CxDatabase.GetOpenDBConnection)
				{
					using (var dBCommand = new CxDBCommand(sqlStm, dbCon))
					{
						var dataReader = dBCommand.ExecuteReader();

						while (dataReader.Read())
						{
							// For countable article types the assignment's own `strSpecs` is
							// shown. Otherwise the article's shared `artikelSpecs` is shown,
							// because specs of non-countable articles are kept on the article
							// itself (see Add).
							bool countable = dataReader.GetBool("fCountable");

							// Each row awaits a parent-name lookup for its article, so a list of N
							// materials makes N extra lookups while the reader is still open.
							// Foreign articles get `App.ForeignArtikelColor`, and all others get
							// `App.TextColor`.
							materials.Add(new Material
							{
								Guid = dataReader.GetGuid("guid"),
								Person = new Person
								{
									Guid = dataReader.GetGuid("guidFk"),
									Mandant = new Mandant
									{
										Guid = dataReader.GetGuid("guidMandant"),
										Name = dataReader.GetString("mandant")
									}
								},
                                ArticleLink = new ArticleLink 
                                {
                                    ParentName = await ArticleService.GetParentBezeichnung(dataReader.GetGuid("guidArtikel"))
                                },
								Name = dataReader.GetString("name"),
								Specification = countable ? dataReader.GetString("strSpecs") : dataReader.GetString("artikelSpecs"),
								Quantity = dataReader.GetDouble("dblAnzahl"),
								Countable = countable,
								DateOfIssue = dataReader.GetDateTime("dtAusgabe"),
								DateOfReturn = dataReader.GetDateTime("dtRueckgabe"),
								Remark = dataReader.GetString("strBemerkung"),
								IconIndex = dataReader.GetInt("lIconIndex"),
								ForegroundColor = dataReader.GetBool("fForeignArtikel") ? App.ForeignArtikelColor : App.TextColor,
								Consumable = dataReader.GetBool("fConsumable"),
								Revenue = dataReader.GetDouble("curErtrag"),
								SearchForType = SearchForType.Mandant
							});
						}

						dataReader.Close();
					}
				}
			}
			catch (Exception ex)
			{
				// Logs and swallows the exception, so the caller cannot tell a failed query from a
				// department with no material.
				CxCommon.HandleError("GetPersArticles", ex);
			}

			// The list is already complete here. `Task.FromResult` only wraps it, so all database
			// work above runs before the first await of this method returns.
			return await Task.FromResult(materials);
		}

		/// <summary>
		/// Gets material asynchronously to which person is responsible.
		/// </summary>
		/// <returns>List of materials.</returns>
		/// <param name="guid">Person GUID.</param>
		public static async Task<IEnumerable<Material>> GetMaterialsOfPerson(Guid guid)
		{
			// Same build-up and error behaviour as GetMaterialsOfMandant, but filtered by person.
			List<Material> materials = new List<Material>();

			try
			{
				// Mirrors the department query against `syncPersonArtikel` and
				// `syncPersonArtikelChanged`. A pending person change hides its base row, and the
				// changed rows are appended before sorting by article name.
				string sqlStm = $@"SELECT pa.guid, pa.guidArtikel AS guidFk, pa.strSpecs, pa.dblAnzahl, pa.dtAusgabe, pa.dtRueckgabe, pa.strBemerkung, pa.curErtrag,
										a.guid AS guidArtikel, a.strArtikel AS name, a.strSpecs AS artikelSpecs, a.fForeignArtikel,
										m.strMandant AS mandant, m.guid AS guidMandant,
										t.fCountable, t.fConsumable, t.liconIndex
									FROM syncArtikel a 
										JOIN syncArtikeltyp t ON t.guid = a.guidArtikeltyp
										JOIN syncPersonArtikel pa ON pa.guidArtikel = a.guid
										JOIN syncMandant m ON a.guidMandant = m.guid
									WHERE pa.guidPerson = '{guid}' AND pa.guid not in (SELECT guid FROM syncPersonArtikelChanged)
									UNION ALL
									SELECT pa.guid, pa.guidArtikel AS guidFk, pa.strSpecs, pa.dblAnzahl, pa.dtAusgabe, pa.dtRueckgabe, pa.strBemerkung, pa.curErtrag,
										a.guid AS guidArtikel, a.strArtikel AS name, a.strSpecs AS artikelSpecs, a.fForeignArtikel,
										m.strMandant AS mandant, m.guid AS guidMandant, 
										t.fCountable, t.fConsumable, t.liconIndex
									FROM syncArtikel a 
										JOIN syncArtikeltyp t ON t.guid = a.guidArtikeltyp
										JOIN syncPersonArtikelChanged pa ON pa.guidArtikel = a.guid
										JOIN syncMandant m ON a.guidMandant = m.guid
									WHERE pa.guidPerson = '{guid}' 
									ORDER BY a.strArtikel";

				using (var dbCon = CxDatabase.GetOpenDBConnection)
				{
					using (var dBCommand = new CxDBCommand(sqlStm, dbCon))
					{
						var dataReader = dBCommand.ExecuteReader();

						while (dataReader.Read())
						{
							// Decides below whether the assignment's specs or the article's specs
							// are used.
							bool countable = dataReader.GetBool("fCountable");

							// Rows are tagged `SearchForType.Person`, which Add and Update later
							// read to pick the person tables.
							materials.Add(new Material
							{
								Guid = dataReader.GetGuid("guid"),
								Person = new Person
								{
									Guid = dataReader.GetGuid("guidFk"),
									Mandant = new Mandant
									{
										Guid = dataReader.GetGuid("guidMandant"),
										Name = dataReader.GetString("mandant")
									}
								},
								ArticleLink = new ArticleLink
								{
									ParentName = await ArticleService.GetParentBezeichnung(dataReader.GetGuid("guidArtikel"))
								},
								Name = dataReader.GetString("name"),
								Countable = countable,
								Specification = countable ? dataReader.GetString("strSpecs") : dataReader.GetString("artikelSpecs"),
								Quantity = dataReader.GetDouble("dblAnzahl"),
								DateOfIssue = dataReader.GetDateTime("dtAusgabe"),
								Remark = dataReader.GetString("strBemerkung"),
								DateOfReturn = dataReader.GetDateTime("dtRueckgabe"),
								IconIndex = dataReader.GetInt("lIconIndex"),
								ForegroundColor = dataReader.GetBool("fForeignArtikel") ? App.ForeignArtikelColor : App.TextColor,
								Consumable = dataReader.GetBool("fConsumable"),
								Revenue = dataReader.GetDouble("curErtrag"),
								SearchForType = SearchForType.Person
							});
						}

						dataReader.Close();
					}
				}
			}
			catch (Exception ex)
			{
				// Errors are logged and swallowed, and any rows read before the failure are still
				// returned.
				CxCommon.HandleError("GetPersArticles", ex);
			}

			return await Task.FromResult(materials);
		}

		/// <summary>
		/// Gets material asynchronously.
		/// </summary>
		/// <returns>List of materials.</returns>
		/// <param name="guid">Article GUID.</param>
		public static async Task<IEnumerable<Material>> GetMaterialsOfArticle(Guid guid)
		{
			// Lists who holds one article, whether person or department, as one list.
			List<Material> materials = new List<Material>();

			try
			{
				// Four branches: base person rows, base department rows, changed person rows and
				// changed department rows. As in the other reads, base rows with a pending change
				// are skipped. The constant `lIconIndex` (14 for person branches, 16 for
				// department branches) marks the origin of each row. For departments the quantity
				// is what remains after hand-out to persons: `dblAnzahl` 10 and `dblToPerson` 3
				// give 7. Person rows carry address and postcode/town as detail, and department
				// rows carry an empty detail. The whole union is sorted by holder name.
				string sqlStm = $@"SELECT 14 AS lIconIndex, pa.guid, pa.guidPerson AS guidFk, pa.strSpecs, a.strSpecs AS artikelSpecs, pa.dblAnzahl, pa.dtAusgabe, t.fCountable, t.fConsumable,
										p.strPerson AS name, p.strAdresse1L || ' ' || p.strPLZOrt AS detail, p.strMandant AS mandant, p.guidMandant AS guidMandant,
										pa.dtRueckgabe, pa.strBemerkung, pa.curErtrag
									FROM syncPerson p 
										JOIN syncPersonArtikel pa ON pa.guidPerson = p.guid
										JOIN syncArtikel a ON pa.guidArtikel = a.guid
										JOIN syncArtikeltyp t ON t.guid = a.guidArtikeltyp
									WHERE pa.guidArtikel = '{guid}' AND pa.guid not in (SELECT guid FROM syncPersonArtikelChanged)
									UNION ALL
									SELECT 16 AS lIconIndex, ma.guid, ma.guidMandant AS guidFk, ma.strSpecs, a.strSpecs AS artikelSpecs, ma.dblAnzahl-ma.dblToPerson AS dblAnzahl, ma.dtAusgabe, t.fCountable, t.fConsumable,
										m.strMandant AS name, '' AS detail, m.strMandant AS mandant, m.guid AS guidMandant,
										ma.dtRueckgabe, ma.strBemerkung, ma.curErtrag
									FROM syncMandant m 
										JOIN syncMandantArtikel ma ON ma.guidMandant = m.guid
										JOIN syncArtikel a ON ma.guidArtikel = a.guid
										JOIN syncArtikeltyp t ON t.guid = a.guidArtikeltyp
									WHERE ma.guidArtikel = '{guid}' AND ma.guid not in (SELECT guid FROM syncMandantArtikelChanged)
									UNION ALL
									SELECT 14 AS lIconIndex, pa.guid, pa.guidPerson AS guidFk, pa.strSpecs, a.strSpecs AS artikelSpecs, pa.dblAnzahl, pa.dtAusgabe, t.fCountable, t.fConsumable,
										p.strPerson AS name, p.strAdresse1L || ' ' || p.strPLZOrt AS detail, p.strMandant AS mandant, p.guidMandant AS guidMandant,
										pa.dtRueckgabe, pa.strBemerkung, pa.curErtrag
									FROM syncPerson p 
										JOIN syncPersonArtikelChanged pa ON pa.guidPerson = p.guid
										JOIN syncArtikel a ON pa.guidArtikel = a.guid
										JOIN syncArtikeltyp t ON t.guid = a.guidArtikeltyp
									WHERE pa.guidArtikel = '{guid}'  
									UNION ALL
									SELECT 16 AS lIconIndex, ma.guid, ma.guidMandant AS guidFk, ma.strSpecs, a.strSpecs AS artikelSpecs, ma.dblAnzahl-ma.dblToPerson AS dblAnzahl, ma.dtAusgabe, t.fCountable, t.fConsumable,
										m.strMandant AS name, '' AS detail, m.strMandant AS mandant, m.guid AS guidMandant,
										ma.dtRueckgabe, ma.strBemerkung, ma.curErtrag
									FROM syncMandant m 
										JOIN syncMandantArtikelChanged ma ON ma.guidMandant = m.guid
										JOIN syncArtikel a ON ma.guidArtikel = a.guid
										JOIN syncArtikeltyp t ON t.guid = a.guidArtikeltyp
									WHERE ma.guidArtikel = '{guid}' 
									ORDER BY name";

				using (var dbCon = CxDatabase.GetOpenDBConnection)
				{
					using (var dBCommand = new CxDBCommand(sqlStm, dbCon))
					{
						var dataReader = dBCommand.ExecuteReader();

						while (dataReader.Read())
						{
							// Selects which specs column becomes the displayed specification, the
							// same as in the other list reads.
							bool countable = dataReader.GetBool("fCountable");

							// `guidFk` is the holder here (person or department), not the article.
							// `SearchForType` is derived from the constant icon index, so 14 gives
							// Person and any other value (16 in this query) gives Mandant. The
							// color is always `App.TextColor`, because this query does not select
							// `fForeignArtikel`.
							materials.Add(new Material
							{
								Guid = dataReader.GetGuid("guid"),
								Person = new Person
								{
									Guid = dataReader.GetGuid("guidFk"),
									Mandant = new Mandant
									{
										Guid = dataReader.GetGuid("guidMandant"),
										Name = dataReader.GetString("mandant")
									}
								},
								Name = dataReader.GetString("name"),
								Detail = dataReader.GetString("detail"),
								Countable = countable,
								Specification = countable ? dataReader.GetString("strSpecs") : dataReader.GetString("artikelSpecs"),
								Quantity = dataReader.GetDouble("dblAnzahl"),
								DateOfIssue = dataReader.GetDateTime("dtAusgabe"),
								Remark = dataReader.GetString("strBemerkung"),
								DateOfReturn = dataReader.GetDateTime("dtRueckgabe"),
								IconIndex = dataReader.GetInt("lIconIndex"),
								ForegroundColor = App.TextColor,
								Consumable = dataReader.GetBool("fConsumable"),
								Revenue = dataReader.GetDouble("curErtrag"),
								SearchForType = dataReader.GetInt("lIconIndex") == 14 ? SearchForType.Person : SearchForType.Mandant
							});
						}

						dataReader.Close();
					}
				}
			}
			catch (Exception ex)
			{
				// Logged and swallowed, so a partial or empty list is returned.
				CxCommon.HandleError("GetPersonPersMaterials", ex);
			}

			return await Task.FromResult(materials);
		}

		/// <summary>
		/// Gets a certain mandant.
		/// </summary>
		/// <returns>The mandant.</returns>
		/// <param name="guid">Mandants GUID.</param>
		/// <param name="guidArtikel">Articles GUID.</param>
		public static async Task<Material> GetMandant(Guid guid, Guid guidArtikel)
		{
			// Stays a default Material if the query returns no row, for example when either guid
			// is unknown.
			var material = new Material();

			try
			{
				// Comma joins: one department row and one article row combined with the article's
				// type. A match gives one row, and a missing department or article gives none. The
				// icon index is fixed at 16 for departments.
				string sqlStm = $@"SELECT m.strMandant AS name, a.fPersMaterial, a.dblPersMaterialDefaultAnzahl, a.strSpecs, a.curErtrag, a.fForeignArtikel,
										t.fCountable, t.fConsumable, 16 AS lIconIndex
									FROM syncMandant m, syncArtikel a, syncArtikeltyp t
									WHERE m.guid = '{guid}' AND a.guid = '{guidArtikel}' AND t.guid = a.guidArtikeltyp";

				using (var dbCon = CxDatabase.GetOpenDBConnection)
				{
					using (var dBCommand = new CxDBCommand(sqlStm, dbCon))
					{
						var dataReader = dBCommand.ExecuteReader();

						// If several rows came back, each one overwrites the previous result and
						// the last one wins.
						while (dataReader.Read())
						{
							// Builds a template for a new department assignment. The quantity is
							// the article's default amount, nothing is handed to persons yet, and
							// the specification is empty for countable types but the article's
							// specs otherwise (the reverse of the list reads, which show the
							// assignment's own specs for countable types).
							material = new Material
							{
								Guid = guid,
								Name = dataReader.GetString("name"),
								Countable = dataReader.GetBool("fCountable"),
								Consumable = dataReader.GetBool("fConsumable"),
								Specification = dataReader.GetBool("fCountable") ? string.Empty : dataReader.GetString("strSpecs"),
								Quantity = dataReader.GetDouble("dblPersMaterialDefaultAnzahl"),
								ToPerson = 0,
								Revenue = dataReader.GetDouble("curErtrag"),
								Foreign = dataReader.GetBool("fForeignArtikel"),
								IconIndex = dataReader.GetInt("lIconIndex"),
								ForegroundColor = dataReader.GetBool("fForeignArtikel") ? App.ForeignArtikelColor : App.TextColor,
								SearchForType = SearchForType.Mandant
							};
						}

						dataReader.Close();
					}
				}
			}
			catch (Exception ex)
			{
				// Logs and swallows, and the caller receives the default Material.
				CxCommon.HandleError("GetMandant", ex);
			}

			return await Task.FromResult(material);
		}

		/// <summary>
		/// Gets a certain person.
		/// </summary>
		/// <returns>The person.</returns>
		/// <param name="guid">Persons GUID.</param>
		/// <param name="guidArtikel">Articles GUID.</param>
		public static async Task<Material> GetPerson(Guid guid, Guid guidArtikel)
		{
			// Same contract as GetMandant, but for a person. The result is a default Material when
			// no row matches.
			var material = new Material();

			try
			{
				// Combines the person name with the article and its type. The icon index is fixed
				// at 14, the same marker the article list uses for person rows.
				string sqlStm = $@"SELECT p.strPerson AS name, a.fPersMaterial, a.dblPersMaterialDefaultAnzahl, a.strSpecs, a.curErtrag, a.fForeignArtikel,
										t.fCountable, t.fConsumable, 14 AS lIconIndex
									FROM syncPerson p, syncArtikel a, syncArtikeltyp t
									WHERE p.guid = '{guid}' AND a.guid = '{guidArtikel}' AND t.guid = a.guidArtikeltyp";

				using (var dbCon = CxDatabase.GetOpenDBConnection)
				{
					using (var dBCommand = new CxDBCommand(sqlStm, dbCon))
					{
						var dataReader = dBCommand.ExecuteReader();

						// The last row read wins, and no row leaves the default instance.
						while (dataReader.Read())
						{
							// Template for a new person assignment, filled the same way as in
							// GetMandant but tagged `SearchForType.Person`.
							material = new Material
							{
								Guid = guid,
								Name = dataReader.GetString("name"),
								Countable = dataReader.GetBool("fCountable"),
								Consumable = dataReader.GetBool("fConsumable"),
								Specification = dataReader.GetBool("fCountable") ? string.Empty : dataReader.GetString("strSpecs"),
								Quantity = dataReader.GetDouble("dblPersMaterialDefaultAnzahl"),
								ToPerson = 0,
								Revenue = dataReader.GetDouble("curErtrag"),
								Foreign = dataReader.GetBool("fForeignArtikel"),
								IconIndex = dataReader.GetInt("lIconIndex"),
								ForegroundColor = dataReader.GetBool("fForeignArtikel") ? App.ForeignArtikelColor : App.TextColor,
								SearchForType = SearchForType.Person
							};
						}

						dataReader.Close();
					}
				}
			}
			catch (Exception ex)
			{
				CxCommon.HandleError("GetPerson", ex);
			}

			return await Task.FromResult(material);
		}

		/// <summary>
		/// Gets a certain article.
		/// </summary>
		/// <returns>The article.</returns>
		/// <param name="guid">Articles GUID.</param>
		public static async Task<Material> GetArticle(Guid guid)
		{
			// Returns a default Material when the article guid matches no row.
			var material = new Material();

			try
			{
				// Unlike GetMandant and GetPerson, the icon index comes from the article type
				// rather than a constant.
				string sqlStm = $@"SELECT a.strArtikel AS name, a.fPersMaterial, a.dblPersMaterialDefaultAnzahl, a.strSpecs, a.curErtrag, a.fForeignArtikel,
										t.fCountable, t.fConsumable, t.lIconIndex
									FROM syncArtikel a 
									JOIN syncArtikeltyp t ON t.guid = a.guidArtikeltyp 
									WHERE a.guid = '{guid}'";

				using (var dbCon = CxDatabase.GetOpenDBConnection)
				{
					using (var dBCommand = new CxDBCommand(sqlStm, dbCon))
					{
						var dataReader = dBCommand.ExecuteReader();

						// At most one row is expected for one article guid. If there were more,
						// the last one would win.
						while (dataReader.Read())
						{
							// Tagged `SearchForType.Artikel`, so Add and Update treat the result
							// guid as the article and each row's `PersonGuid` as the holder.
							material = new Material
							{
								Guid = guid,
								Name = dataReader.GetString("name"),
								Countable = dataReader.GetBool("fCountable"),
                                Consumable = dataReader.GetBool("fConsumable"),
								Specification = dataReader.GetBool("fCountable") ? string.Empty : dataReader.GetString("strSpecs"),
								Quantity = dataReader.GetDouble("dblPersMaterialDefaultAnzahl"),
								ToPerson = 0,
								Revenue = dataReader.GetDouble("curErtrag"),
								Foreign = dataReader.GetBool("fForeignArtikel"),
								IconIndex = dataReader.GetInt("lIconIndex"),
								ForegroundColor = dataReader.GetBool("fForeignArtikel") ? App.ForeignArtikelColor : App.TextColor,
								SearchForType = SearchForType.Artikel
							};
						}

						dataReader.Close();
					}
				}
			}
			catch (Exception ex)
			{
				CxCommon.HandleError("GetArticle", ex);
			}

			return await Task.FromResult(material);
		}

		/// <summary>
		/// Adds material to department or person.
		/// </summary>
		/// <param name="newPersMaterialPageViewModel">Material.</param>
		public static void Add(NewPersMaterialPageViewModel newPersMaterialPageViewModel)
		{
			// Writes one pending assignment row per entry in `MaterialViewModels`, all on one
			// connection. There is no transaction, so rows written before a failure stay written.
			try
			{
				// Reassigned for every material. If the result type is none of the three checked
				// below, the values from the previous iteration (or `Guid.Empty` on the first) are
				// used.
				Guid guidPerson = Guid.Empty;
				Guid guidArtikel = Guid.Empty;

				using (var dbCon = CxDatabase.GetOpenDBConnection)
				{
					foreach (MaterialViewModel materialViewModel in newPersMaterialPageViewModel.MaterialViewModels)
					{
						using (var dBCommand = dbCon.CreateCommand())
						{
							dBCommand.CommandType = System.Data.CommandType.Text;

							// The roles of the two guids depend on what was searched. For a person
							// or department result, the result's guid is the holder and each row's
							// `PersonGuid` is stored as the article. For an article result, it is
							// the other way round.
							if (newPersMaterialPageViewModel.ResultViewModel.SearchForType == SearchForType.Person || newPersMaterialPageViewModel.ResultViewModel.SearchForType == SearchForType.Mandant)
							{
								guidPerson = newPersMaterialPageViewModel.ResultViewModel.Guid;
								guidArtikel = materialViewModel.PersonGuid;
							}
							else if (newPersMaterialPageViewModel.ResultViewModel.SearchForType == SearchForType.Artikel)
							{
								guidPerson = materialViewModel.PersonGuid;
								guidArtikel = newPersMaterialPageViewModel.ResultViewModel.Guid;
							}

							// Only countable types store specs on the assignment itself. For
							// non-countable types this stays empty, and a changed spec is written
							// to the article instead.
							string specification = string.Empty;
							if (materialViewModel.Countable)
								specification = materialViewModel.Specification;
							else
							{
								// A spec edit on a non-countable article is recorded as a pending
								// article change. Any older pending row for that article is
								// deleted first, so at most one `syncArtikelChanged` row exists
								// per article guid.
								if (materialViewModel.OldSpecification != materialViewModel.Specification)
								{
									string strChange = "|specs|";
									using (var deleteCommand = dbCon.CreateCommand())
									{
										deleteCommand.CommandText = "DELETE FROM syncArtikelChanged WHERE guid = @guid";
										deleteCommand.Parameters.AddWithValue("@guid", guidArtikel);
										deleteCommand.ExecuteNonQuery();
									}
									using (var specsCommand = dbCon.CreateCommand())
									{
										specsCommand.CommandType = System.Data.CommandType.Text;
										// Copies the current `syncArtikel` row, replaces only
										// `strSpecs`, and marks the change as `|specs|`. If the
										// article guid matches no row, nothing is inserted.
										specsCommand.CommandText = $@"INSERT INTO syncArtikelChanged 
															(guid,strArtikelNr,strSerienNr,strIdentifikation,strStandort, strSpecs,dblWeight,strDimension, lStatus, dtAusmusterung, strChange, dtTimestamp, strCxSyncPartner)
														SELECT guid, strArtikelNr,strSerienNr,strIdentifikation,strStandort, @strSpecs,		dblWeight,strDimension, lStatus, dtAusmusterung, '{strChange}',     {CxDatabase.SQL_DATETIME_NOW},   '' 
														FROM syncArtikel
														WHERE guid = '{guidArtikel}'";
										specsCommand.Parameters.AddWithValue("@strSpecs", CxDatabase.PSQL(!string.IsNullOrEmpty(materialViewModel.Specification) ? materialViewModel.Specification : string.Empty, 1024));
										specsCommand.ExecuteNonQuery();
									}
								}
							}

							// `&&` binds tighter than `||`, so this reads as Person OR (Artikel
							// AND row is Person). For a Person result it always takes this branch,
							// and for an Artikel result only when the chosen holder is a person.
							if (newPersMaterialPageViewModel.ResultViewModel.SearchForType == SearchForType.Person || newPersMaterialPageViewModel.ResultViewModel.SearchForType == SearchForType.Artikel && materialViewModel.SearchForType == SearchForType.Person)
							{
								dBCommand.CommandText = $@"INSERT INTO syncPersonArtikelChanged 
															(guid, guidPerson, guidArtikel, dblAnzahl, dtAusgabe, dtRueckgabe, strBemerkung, strSpecs, curErtrag, dtTimestamp, strCxSyncPartner) 
															VALUES	
															(@guid, @guidPerson, @guidArtikel, @dblAnzahl, {CxDatabase.SqliteDatetime(newPersMaterialPageViewModel.DateOfIssue)}, {CxDatabase.SQL_DATETIME_NONE}, @strBemerkung, @strSpecs, @curErtrag, {CxDatabase.SQL_DATETIME_NOW},   '')";

								dBCommand.Parameters.AddWithValue("@guid", materialViewModel.Guid);
								dBCommand.Parameters.AddWithValue("@guidPerson", guidPerson);
								dBCommand.Parameters.AddWithValue("@guidArtikel", guidArtikel);
								dBCommand.Parameters.AddWithValue("@dblAnzahl", materialViewModel.Quantity);
								dBCommand.Parameters.AddWithValue("@strBemerkung", CxDatabase.PSQL(newPersMaterialPageViewModel.Remark != null ? newPersMaterialPageViewModel.Remark : string.Empty));
								dBCommand.Parameters.AddWithValue("@strSpecs", CxDatabase.PSQL(!string.IsNullOrEmpty(specification) ? specification : string.Empty, 1024));
								dBCommand.Parameters.AddWithValue("@curErtrag", Convert.ToDouble(materialViewModel.RevenueString));
							}
							else if (newPersMaterialPageViewModel.ResultViewModel.SearchForType == SearchForType.Mandant || newPersMaterialPageViewModel.ResultViewModel.SearchForType == SearchForType.Artikel && materialViewModel.SearchForType == SearchForType.Mandant)
							{
								// The department table has the extra column `dblToPerson`. The
								// department guid still travels in the `@guidPerson` parameter and
								// lands in `guidMandant`.
								dBCommand.CommandText = $@"INSERT INTO syncMandantArtikelChanged 
															(guid, guidMandant, guidArtikel, dblAnzahl,dblToPerson, dtAusgabe, dtRueckgabe, strBemerkung, strSpecs, curErtrag, dtTimestamp, strCxSyncPartner) 
															VALUES	
(@guid, @guidPerson, @guidArtikel, @dblAnzahl, @dblToPerson, {CxDatabase.SqliteDatetime(newPersMaterialPageViewModel.DateOfIssue)}, {CxDatabase.SQL_DATETIME_NONE}, @strBemerkung, @strSpecs, @curErtrag, {CxDatabase.SQL_DATETIME_NOW},   '')";
								dBCommand.Parameters.AddWithValue("@guid", materialViewModel.Guid);
								dBCommand.Parameters.AddWithValue("@guidPerson", guidPerson);
								dBCommand.Parameters.AddWithValue("@guidArtikel", guidArtikel);
								dBCommand.Parameters.AddWithValue("@dblAnzahl", materialViewModel.Quantity);
								dBCommand.Parameters.AddWithValue("@dblToPerson", materialViewModel.ToPerson);
								dBCommand.Parameters.AddWithValue("@strBemerkung", CxDatabase.PSQL(newPersMaterialPageViewModel.Remark != null ? newPersMaterialPageViewModel.Remark : string.Empty));
								dBCommand.Parameters.AddWithValue("@strSpecs", CxDatabase.PSQL(!string.IsNullOrEmpty(specification) ? specification : string.Empty, 1024));
								dBCommand.Parameters.AddWithValue("@curErtrag", Convert.ToDouble(materialViewModel.RevenueString));
							}
							dBCommand.ExecuteNonQuery();
						}
					}
				}
			}
			catch(Exception ex)
			{
				// Logs and swallows. Earlier iterations and any spec rows already written stay in
				// the database.
				CxCommon.HandleError("Add", ex);
			}
		}

		/// <summary>
		/// Updates person material.
		/// </summary>
		/// <param name="editPersMaterialPageViewModel">Edit person material.</param>
		public static void Update(EditPersMaterialPageViewModel editPersMaterialPageViewModel)
		{
			try
			{
				// Same role assignment as in Add. It is recomputed for each material before the
				// guids are used.
				Guid guidPerson = Guid.Empty;
				Guid guidArtikel = Guid.Empty;

				using (var dbCon = CxDatabase.GetOpenDBConnection)
				{
					foreach (MaterialViewModel materialViewModel in editPersMaterialPageViewModel.MaterialViewModels)
					{
						using (var dBCommand = dbCon.CreateCommand())
						{
							dBCommand.CommandType = System.Data.CommandType.Text;

							// Converted before anything is deleted or written, so text that is no
							// number throws while the pending change rows are still there.
							double revenue = Convert.ToDouble(materialViewModel.RevenueString);

							// For a person or department result, the result's guid is the holder
							// and `PersonGuid` is used as the article. For an article result, the
							// two are swapped.
							if (editPersMaterialPageViewModel.ResultViewModel.SearchForType == SearchForType.Person || editPersMaterialPageViewModel.ResultViewModel.SearchForType == SearchForType.Mandant)
							{
								guidPerson = editPersMaterialPageViewModel.ResultViewModel.Guid;
								guidArtikel = materialViewModel.PersonGuid;
							}
							else if (editPersMaterialPageViewModel.ResultViewModel.SearchForType == SearchForType.Artikel)
							{
								guidPerson = materialViewModel.PersonGuid;
								guidArtikel = editPersMaterialPageViewModel.ResultViewModel.Guid;
							}

							string specification = string.Empty;
							if (materialViewModel.Countable)
								specification = materialViewModel.Specification;
							else
							{
								// As in Add, a changed spec of a non-countable article replaces
								// any pending article change with a new `|specs|` copy of
								// `syncArtikel`.
								if (materialViewModel.OldSpecification != materialViewModel.Specification)
								{
									string strChange = "|specs|";
									using (var deleteCommand = dbCon.CreateCommand())
									{
										deleteCommand.CommandText = "DELETE FROM syncArtikelChanged WHERE guid = @guid";
										deleteCommand.Parameters.AddWithValue("@guid", guidArtikel);
										deleteCommand.ExecuteNonQuery();
									}
									using (var specsCommand = dbCon.CreateCommand())
									{
										specsCommand.CommandType = System.Data.CommandType.Text;
										specsCommand.CommandText = $@"INSERT INTO syncArtikelChanged 
															(guid,strArtikelNr,strSerienNr,strIdentifikation,strStandort, strSpecs,dblWeight,strDimension, lStatus, dtAusmusterung, strChange, dtTimestamp, strCxSyncPartner)
														SELECT guid, strArtikelNr,strSerienNr,strIdentifikation,strStandort, @strSpecs,		dblWeight,strDimension, lStatus, dtAusmusterung, '{strChange}',     {CxDatabase.SQL_DATETIME_NOW},   '' 
														FROM syncArtikel
														WHERE guid = '{guidArtikel}' ";
										specsCommand.Parameters.AddWithValue("@strSpecs", CxDatabase.PSQL(!string.IsNullOrEmpty(materialViewModel.Specification) ? materialViewModel.Specification : string.Empty, 1024));
										specsCommand.ExecuteNonQuery();
									}

								}
							}

							// Removes this material's pending row from both tables before
							// inserting the new one, so an edit replaces the previous pending
							// change instead of adding a second row with the same guid.
							CxDatabase.ExecSQL($@"DELETE FROM syncPersonArtikelChanged WHERE guid = '{materialViewModel.Guid}' ");
							CxDatabase.ExecSQL($@"DELETE FROM syncMandantArtikelChanged WHERE guid = '{materialViewModel.Guid}' ");

							// The page-level date applies only when its switch is enabled.
							// Otherwise each material keeps its own date, so one edit can change
							// several rows' dates at once or leave them alone.
							DateTime dateOfIssue = materialViewModel.DateOfIssue;
							if (editPersMaterialPageViewModel.DateOfIssueIsEnabled)
								dateOfIssue = editPersMaterialPageViewModel.DateOfIssue;
							DateTime dateOfReturn = materialViewModel.DateOfReturn;
							if (editPersMaterialPageViewModel.DateOfReturnIsEnabled)
								dateOfReturn = editPersMaterialPageViewModel.DateOfReturn;
							// The row's own remark is the default. A non-empty page remark
							// overrides it for every material, and an empty page remark keeps each
							// row's remark.
							string remark = CxDatabase.PSQL(!string.IsNullOrEmpty(materialViewModel.Remark) ? materialViewModel.Remark : string.Empty);
							if (!string.IsNullOrEmpty(editPersMaterialPageViewModel.Remark))
								remark = CxDatabase.PSQL(editPersMaterialPageViewModel.Remark);

							// The same precedence applies as in Add: Person OR (Artikel AND row is
							// Person) chooses the person table.
							if (editPersMaterialPageViewModel.ResultViewModel.SearchForType == SearchForType.Person || editPersMaterialPageViewModel.ResultViewModel.SearchForType == SearchForType.Artikel && materialViewModel.SearchForType == SearchForType.Person)
							{
								dBCommand.CommandText = $@"INSERT INTO syncPersonArtikelChanged 
															(guid, guidPerson, guidArtikel, dblAnzahl, dtAusgabe, dtRueckgabe, strBemerkung, strSpecs, curErtrag, dtTimestamp, strCxSyncPartner) 
									VALUES	(@guid, @guidPerson, @guidArtikel, @dblAnzahl, {CxDatabase.SqliteDatetime(dateOfIssue)}, {CxDatabase.SqliteDatetime(dateOfReturn)}, @strBemerkung, @strSpecs, @curErtrag, {CxDatabase.SQL_DATETIME_NOW},   '')";

								dBCommand.Parameters.AddWithValue("@guid", materialViewModel.Guid);
								dBCommand.Parameters.AddWithValue("@guidPerson", guidPerson);
								dBCommand.Parameters.AddWithValue("@guidArtikel", guidArtikel);
								dBCommand.Parameters.AddWithValue("@dblAnzahl", materialViewModel.Quantity);
								dBCommand.Parameters.AddWithValue("@strBemerkung", remark);
								dBCommand.Parameters.AddWithValue("@strSpecs", CxDatabase.PSQL(!string.IsNullOrEmpty(specification) ? specification : string.Empty, 1024));
								dBCommand.Parameters.AddWithValue("@curErtrag", revenue);
							}
							else if (editPersMaterialPageViewModel.ResultViewModel.SearchForType == SearchForType.Mandant || editPersMaterialPageViewModel.ResultViewModel.SearchForType == SearchForType.Artikel && materialViewModel.SearchForType == SearchForType.Mandant)
							{
								// The department variant also stores `dblToPerson`, taken from the
								// view model as it stands.
								dBCommand.CommandText = $@"INSERT INTO syncMandantArtikelChanged 
															(guid, guidMandant, guidArtikel, dblAnzahl,dblToPerson, dtAusgabe, dtRueckgabe, strBemerkung, strSpecs, curErtrag, dtTimestamp, strCxSyncPartner) 
									VALUES	(@guid, @guidPerson, @guidArtikel, @dblAnzahl, @dblToPerson, {CxDatabase.SqliteDatetime(dateOfIssue)}, {CxDatabase.SqliteDatetime(dateOfReturn)}, @strBemerkung, @strSpecs, @curErtrag, {CxDatabase.SQL_DATETIME_NOW},   '')";
								dBCommand.Parameters.AddWithValue("@guid", materialViewModel.Guid);
								dBCommand.Parameters.AddWithValue("@guidPerson", guidPerson);
								dBCommand.Parameters.AddWithValue("@guidArtikel", guidArtikel);
								dBCommand.Parameters.AddWithValue("@dblAnzahl", materialViewModel.Quantity);
								dBCommand.Parameters.AddWithValue("@dblToPerson", materialViewModel.ToPerson);
								dBCommand.Parameters.AddWithValue("@strBemerkung", remark);
								dBCommand.Parameters.AddWithValue("@strSpecs", CxDatabase.PSQL(!string.IsNullOrEmpty(specification) ? specification : string.Empty, 1024));
								dBCommand.Parameters.AddWithValue("@curErtrag", revenue);
							}
							// The revenue has already been converted, so this insert only fails on
							// database errors. The delete above has then already run without a
							// replacement row.
							dBCommand.ExecuteNonQuery();
						}
					}
				}
			}
			catch(Exception ex)
			{
				// Logs and swallows under the same tag Add uses.
				CxCommon.HandleError("Add", ex);
			}
		}

		/// <summary>
		/// Determines whether person material is available.
		/// </summary>
		/// <returns><c>true</c> if person material is available; otherwise, <c>false</c>.</returns>
		/// <param name="guidArtikel">Article guid.</param>
		public static bool IsPersMaterialAvailable(Guid guidArtikel)
		{
			// False is returned when the article is missing, when the query fails, or when the
			// article flag says no.
			var isPersMaterialAvailable = false;

			try
			{
				// The left joins keep the article even without pending rows. If pending person or
				// department rows exist for it, every result row carries their non-null guid, so
				// the first row is enough to tell whether any exist. Only the `...Changed` tables
				// are checked here, not the base tables.
				string sqlStm = $@"SELECT t.fCountable, a.fPersMaterialAvailable, pa.guidPerson, ma.guidMandant
									FROM syncArtikel a 
										JOIN syncArtikeltyp t ON t.guid = a.guidArtikeltyp
										LEFT OUTER JOIN syncPersonArtikelChanged pa ON a.guid = pa.guidArtikel
										LEFT OUTER JOIN syncMandantArtikelChanged ma ON a.guid = ma.guidArtikel
								WHERE a.guid = '{guidArtikel}'";
				using (var dbCon = CxDatabase.GetOpenDBConnection)
				{
					using (var dBCommand = new CxDBCommand(sqlStm, dbCon))
					{
						var dataReader = dBCommand.ExecuteReader();

						// Only the first row is looked at. Further rows only repeat the same
						// combination of flags.
						if (dataReader.Read())
						{
							isPersMaterialAvailable = dataReader.GetBool("fPersMaterialAvailable");

							bool countable = dataReader.GetBool("fCountable");
							// Countable articles rely on the flag alone. For non-countable ones
							// the flag must be set and no pending person or department assignment
							// may reference the article: a pending person row makes the result
							// false.
							if (isPersMaterialAvailable && !countable)
								isPersMaterialAvailable = dataReader.IsDBNull(dataReader.GetOrdinal("guidPerson")) && dataReader.IsDBNull(dataReader.GetOrdinal("guidMandant"));
						}

						dataReader.Close();
					}
				}
			}
			catch (Exception ex)
			{
				CxCommon.HandleError("IsPersMaterialAvailable", ex);
			}

			return isPersMaterialAvailable;
		}

		/// <summary>
		/// Gets the specifications.
		/// </summary>
		/// <returns>List of specifications.</returns>
		public static async Task<IEnumerable<Specification>> GetSpecificationsAsync()
		{
			// Lists all entries of `syncArtikelspecs`, sorted by description.
			var specifications = new List<Specification>();

			try
			{
				string sqlStm = @"SELECT guid, strBezeichnung
									FROM syncArtikelspecs
									ORDER BY strBezeichnung";

				using (var dbCon = CxDatabase.GetOpenDBConnection)
				{
					using (var dBCommand = new CxDBCommand(sqlStm, dbCon))
					{
						var dataReader = dBCommand.ExecuteReader();

						while (dataReader.Read())
						{
							specifications.Add(new Specification
							{
								Guid = dataReader.GetGuid("guid"),
								Description = dataReader.GetString("strBezeichnung")
							});
						}

						dataReader.Close();
					}
				}
			}
			catch (Exception ex)
			{
				// On failure the list read so far is returned, possibly empty.
				CxCommon.HandleError("GetSpecificationsAsync", ex);
			}

			return await Task.FromResult(specifications);
		}

		/// <summary>
		/// Deletes a certain mandants material.
		/// </summary>
		/// <param name="guid">Material GUID.</param>
		public static void DeleteMaterialOfMandant(Guid guid)
		{
			try
			{
				// Deletes the base row and any pending row, then records the deletion as a new
				// pending row so it can be passed on later.
				CxDatabase.ExecSQL($@"DELETE FROM syncMandantArtikel WHERE guid = '{guid}' ");
				CxDatabase.ExecSQL($@"DELETE FROM syncMandantArtikelChanged WHERE guid = '{guid}' ");
				using (var dbCon = CxDatabase.GetOpenDBConnection)
				{
					using (var dBCommand = dbCon.CreateCommand())
					{
						dBCommand.CommandType = System.Data.CommandType.Text;
						// Marker row: both foreign keys are `Guid.Empty`, amounts are zero, dates
						// are now, and the remark is `doDelete`. Because `guidMandant` is empty,
						// the department read filtered by a real department guid does not show it.
						dBCommand.CommandText = $@"INSERT INTO syncMandantArtikelChanged 
														(guid, guidMandant, guidArtikel, dblAnzahl, dblToPerson, dtAusgabe, dtRueckgabe, strBemerkung, strSpecs, curErtrag, dtTimestamp, strCxSyncPartner)
														VALUES	
																(@guid, @guidEmpty, @guidEmpty,0.0,   0.0,         {CxDatabase.SQL_DATETIME_NOW},		{CxDatabase.SQL_DATETIME_NOW},		'doDelete',		'',       0.0,       {CxDatabase.SQL_DATETIME_NOW},   '')";

						dBCommand.Parameters.AddWithValue("@guid", guid);
						// The same empty guid fills both the department and the article columns.
						dBCommand.Parameters.AddWithValue("@guidEmpty", Guid.Empty);
						dBCommand.ExecuteNonQuery();
					}
				}
			}
			catch (Exception ex)
			{
				// Logs and swallows. If the insert fails after the deletes, the material is
				// removed locally without a marker row.
				CxCommon.HandleError("DeletePersArticle", ex);
			}
		}

		/// <summary>
		/// Deletes a certain persons material.
		/// </summary>
		/// <param name="guid">Material GUID.</param>
		public static void DeleteMaterialOfPerson(Guid guid)
		{
			// Person counterpart of DeleteMaterialOfMandant, with the same three steps in the same
			// order.
			try
			{
				CxDatabase.ExecSQL($@"DELETE From syncPersonArtikel WHERE guid = '{guid}' ");
				CxDatabase.ExecSQL($@"DELETE FROM syncPersonArtikelChanged WHERE guid = '{guid}' ");
				using (var dbCon = CxDatabase.GetOpenDBConnection)
				{
					using (var dBCommand = dbCon.CreateCommand())
					{
						dBCommand.CommandType = System.Data.CommandType.Text;
						// Marker row in `syncPersonArtikelChanged` with empty person and article
						// guids, zero amounts and the remark `doDelete`. It has no `dblToPerson`
						// column.
						dBCommand.CommandText = $@"INSERT INTO syncPersonArtikelChanged 
															(guid, guidPerson, guidArtikel, dblAnzahl, dtAusgabe, dtRueckgabe, strBemerkung, strSpecs, curErtrag, dtTimestamp, strCxSyncPartner)
															VALUES	
																(@guid, @guidEmpty, @guidEmpty, 0.0,       {CxDatabase.SQL_DATETIME_NOW},			{CxDatabase.SQL_DATETIME_NOW},		'doDelete',   '',       0.0,      {CxDatabase.SQL_DATETIME_NOW},			'')";

						dBCommand.Parameters.AddWithValue("@guid", guid);
						dBCommand.Parameters.AddWithValue("@guidEmpty", Guid.Empty);
						dBCommand.ExecuteNonQuery();
					}
				}
			}
			catch (Exception ex)
			{
				CxCommon.HandleError("DeletePersArticle", ex);
			}
		}

		#endregion

   }
}
