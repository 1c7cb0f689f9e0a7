/*
 * Reads article records, their links to parent articles and their type and status labels from the
 * synced SQLite tables, and stores local edits of an article in syncArtikelChanged.
 * GetArticleDataAsync overlays that edit row on the base syncArtikel columns, so values written by
 * Update are what later reads show. GetParentBezeichnung supplies the parent text used as Detail
 * by the other readers. Every method catches its own exceptions, passes them to
 * CxCommon.HandleError and returns its starting default. The async methods do all their database
 * work synchronously and finish by awaiting an already completed task.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

using Microsoft.Data.Sqlite;

using ObvaZo.Mobile.CxPool;

using WinFAPNames;

using Xamarin.Forms;

using mFAP.Models;
using mFAP.Resx;

namespace mFAP.Services
{
	public class ArticleService
	{
		/// <summary>
		/// Returns a default Article when no row matches or the read fails; if several rows match,
		/// the last one read wins.
		/// </summary>
		public static async Task<Article> GetArticle(Guid guid)
		{
			var article = new Article();

			try
			{
				// The inner JOIN on syncArtikeltyp means an article whose type row is missing
				// yields no row and so the default Article.
				var sql = string.Format("SELECT a.strArtikel,guidMandant, a.fForeignArtikel, t.fCountable, t.lArtikeltypID, a.fPersMaterial\r\n" +
										"\t\t\t\t\t\t\t\t\t\tFROM syncArtikel a\r\n" +
										"\t\t\t\t\t\t\t\t\t\t\tJOIN syncArtikeltyp t ON t.guid = a.guidArtikeltyp \r\n" +
										"\t\t\t\t\t\t\t\t\t\tWHERE a.guid = '{0}'", guid);

				using (var dbCon = CxDatabase.GetOpenDBConnection)
				using (var cmd = new CxDBCommand(sql, dbCon))
				{
					var reader = cmd.ExecuteReader();
					
					while (reader.Read())
					{
						article = new Article()
						{
							Guid         = guid,
							Name         = reader.GetString("strArtikel"),
							Detail       = await GetParentBezeichnung(guid),
							Mandant      = new Models.Mandant() { Guid = reader.GetGuid("guidMandant") },
							Countable    = reader.GetBool("fCountable"),
							ArticleType  = (ArticleType)reader.GetInt("lArtikeltypID"),
							Foreign      = reader.GetBool("fForeignArtikel"),
							PersMaterial = reader.GetBool("fPersMaterial")
						};
					}

					reader.Close();
				}
			}
			catch (Exception ex)
			{
				CxCommon.HandleError("GetArticle", ex);
			}

			// The result is already known here, so awaiting Task.FromResult completes at once.
			return await Task.FromResult(article);
		}

		/// <summary>
		/// Returns Guid.Empty for an empty input, for no link row or for a null guidParent; the
		/// lookup is skipped for an empty guid.
		/// </summary>
		public static async Task<Guid> GetParentGuid(Guid guid)
		{
			var parent = Guid.Empty;

			try
			{
				object value;
				if (guid != Guid.Empty && CxDatabase.DBLookup("guidParent", "syncArtikellink", $"guid = '{guid}'", out value) && value != null)
				{
					parent = new Guid(value.ToString());
				}
			}
			catch (Exception ex)
			{
				CxCommon.HandleError("GetParentGuid", ex);
			}

			return await Task.FromResult(parent);
		}

		/// <summary>
		/// Counts the link rows under the given parent; articleType 1 keeps only personal material
		/// or entries that have children, 2 keeps only available personal material or entries with
		/// children, and any other value counts every child.
		/// </summary>
		public static async Task<bool> HasChild(Guid guid, int articleType)
		{
			var hasChild = false;

			try
			{
				string where = $"guidParent='{guid}' ";
				if (articleType == 1)
				{ // Issue
					where += "AND (fPersMaterial=1 OR fHasChild=1)";
				}
				else if (articleType == 2)
				{ // Reclaim
					where += "AND (fPersMaterialAvailable=1 OR fHasChild=1)";
				}

				if (CxDatabase.DBLookup("count(*)", "syncArtikel JOIN syncArtikellink ON syncArtikel.guid = syncArtikellink.guidArtikel", where, out object count))
				{
					// Any count above zero gives true, for example 3 linked children yields true
					// and 0 yields false.
					hasChild = (Convert.ToInt32(count) > 0);
				}
			}
			catch (Exception ex)
			{
				CxCommon.HandleError("HasChild", ex);
			}

			return await Task.FromResult(hasChild);
		}

		/// <summary>
		/// Unlike the async readers, this runs synchronously and returns the type label as a plain
		/// string, empty when no type row matches or the read fails.
		/// </summary>
		public static string GetArtikeltypBezeichnung(Guid guidArtikeltyp)
		{
			string res = string.Empty;
			string nationalLanguage = string.Empty;

			try
			{
				using (var dbCon = CxDatabase.GetOpenDBConnection)
				using (var cmd = new CxDBCommand(string.Format("SELECT strBezeichnung{0} AS strBezeichnung\r\n" +
															   "\t\t\t\t\t\t\t\t\t\t\t\tFROM syncArtikeltyp \r\n" +
															   "\t\t\t\t\t\t\t\t\t\t\t\tWHERE guid = '{1}'", nationalLanguage, guidArtikeltyp), dbCon))
				{
					var reader = cmd.ExecuteReader();
					if (reader.Read())
					{
						res = reader.GetString("strBezeichnung");
					}
					
					reader.Close();
				}
			}
			catch (Exception ex)
			{
				CxCommon.HandleError(MethodBase.GetCurrentMethod().Name, ex);
			}

			return res;
		}

		/// <summary>
		/// Maps each status to its localized resource text; any value not listed here yields an
		/// empty string.
		/// </summary>
		public static string GetArtikelStatusBezeichnung(ArticleStatus status)
		{
			switch (status)
			{
				case ArticleStatus.Acquisition:
					{
						return AppResources.AS_Acquisition;
					}

				case ArticleStatus.New:
					{
						return AppResources.AS_New;
					}

				case ArticleStatus.Used:
					{
						return AppResources.AS_Used;
					}

				case ArticleStatus.Spend:
					{
						return AppResources.AS_Spend;
					}

				case ArticleStatus.OutOfLife:
					{
						return AppResources.AS_OutOfLife;
					}

				case ArticleStatus.Triage:
					{
						return AppResources.AS_Triage;
					}

				case ArticleStatus.Clarify:
					{
						return AppResources.AS_Clarify;
					}

				case ArticleStatus.Wartung:
					{
						return AppResources.AS_Wartung;
					}

				case ArticleStatus.Cleaning:
					{
						return AppResources.AS_Cleaning;
					}

				case ArticleStatus.Reparatur:
					{
						return AppResources.AS_Reparatur;
					}

				case ArticleStatus.Inaktiv:
					{
						return AppResources.AS_Inaktiv;
					}

				case ArticleStatus.Lost:
					{
						return AppResources.AS_Lost;
					}

				default:
					{
						return string.Empty;
					}
			}
		}

		/// <summary>
		/// Builds the full detail view of one article, preferring each edited value from
		/// syncArtikelChanged over the base column when one exists.
		/// </summary>
		public static async Task<Article> GetArticleDataAsync(Guid guid)
		{
			var article = new Article();

			try
			{
				// All three extra tables are LEFT OUTER JOINed, so their columns come back NULL
				// when there is no contact or no edit row; the IsDBNull checks below depend on
				// that.
				var sql = string.Format("SELECT a.*, t.lArtikeltypID, t.fCountable, t.fConsumable, cv.strContact AS VerantwContact, ce.strContact AS ErfassungContact,\r\n" +
										"\t\t\t\t\t\t\t\t\t\t\tac.dtAusmusterung AS dtAusmusterungChanged, ac.lStatus AS lStatusChanged, ac.strSpecs AS strSpecsChanged, ac.dblWeight AS dblWeightChanged, ac.strDimension AS strDimensionChanged,\r\n" +
										"\t\t\t\t\t\t\t\t\t\t\tac.strArtikelNr AS strArtikelNrChanged, ac.strSerienNr AS strSerienNrChanged, ac.strIdentifikation AS strIdentifikationChanged, ac.strStandort AS strStandortChanged,\r\n" +
										"\t\t\t\t\t\t\t\t\t\t\tac.strChange\r\n" +
										"\t\t\t\t\t\t\t\t\t\tFROM syncArtikel a \r\n" +
										"\t\t\t\t\t\t\t\t\t\t\tJOIN syncArtikeltyp t ON t.guid = a.guidArtikeltyp\r\n" +
										"\t\t\t\t\t\t\t\t\t\t\tLEFT OUTER JOIN syncContact cv ON a.guidVerantwContact = cv.guid\r\n" +
										"\t\t\t\t\t\t\t\t\t\t\tLEFT OUTER JOIN syncContact ce ON a.guidErfassungContact = ce.guid\r\n" +
										"\t\t\t\t\t\t\t\t\t\t\tLEFT OUTER JOIN syncArtikelChanged ac ON a.guid = ac.guid\r\n" +
										"\t\t\t\t\t\t\t\t\t\tWHERE a.guid = '{0}'", guid);

				using (var dbCon = CxDatabase.GetOpenDBConnection)
				using (var cmd = new CxDBCommand(sql, dbCon))
				{
					var reader = cmd.ExecuteReader();
					
					while (reader.Read())
					{
						article = new Article()
						{
							Changed = !reader.IsDBNull(reader.GetOrdinal("strChange")) ? reader.GetString("strChange") : string.Empty,
							Foreign = reader.GetBool("fForeignArtikel"),
							Consumable = reader.GetBool("fConsumable"),
							PersMaterial = reader.GetBool("fPersMaterial"),
							Guid = guid,
							Name = reader.GetString("strArtikel"),
							Detail = await GetParentBezeichnung(guid),
							Countable = reader.GetBool("fCountable"),
							ArticleType = (ArticleType)reader.GetInt("lArtikeltypID"),
							Type = GetArtikeltypBezeichnung(reader.GetGuid("guidArtikeltyp")),
							ShortDescription = reader.GetString("strKurzBezeichnung"),
							Description = reader.GetString("strBezeichnung"),
							PositionInObjectList = await GetParentBezeichnung(guid),
							Location = reader.IsDBNull(reader.GetOrdinal("strStandortChanged")) ? reader.GetString("strStandort") : reader.GetString("strStandortChanged"),
							Specification = reader.IsDBNull(reader.GetOrdinal("strSpecsChanged")) ? reader.GetString("strSpecs") : reader.GetString("strSpecsChanged"),
							Weight = reader.IsDBNull(reader.GetOrdinal("dblWeightChanged")) ? reader.GetDouble("dblWeight") : reader.GetDouble("dblWeightChanged"),
							Dimension = reader.IsDBNull(reader.GetOrdinal("strDimensionChanged")) ? reader.GetString("strDimension") : reader.GetString("strDimensionChanged"),
							RegisteredBy = reader.GetString("ErfassungContact"),
							Responsible = reader.IsDBNull(reader.GetOrdinal("VerantwContact")) ? AppResources.NoResponsible : reader.GetString("VerantwContact"),
							Remark = reader.GetString("strBemerkung"),
							Number = reader.IsDBNull(reader.GetOrdinal("strArtikelNrChanged")) ? reader.GetString("strArtikelNr") : reader.GetString("strArtikelNrChanged"),
							SerialNumber = !reader.GetBool("fCountable") ? (reader.IsDBNull(reader.GetOrdinal("strSerienNrChanged")) ? reader.GetString("strSerienNr") : reader.GetString("strSerienNrChanged")) : "-",
							Identification = reader.IsDBNull(reader.GetOrdinal("strIdentifikationChanged")) ? reader.GetString("strIdentifikation") : reader.GetString("strIdentifikationChanged"),
							StatusChangedIsNull = reader.IsDBNull(reader.GetOrdinal("lStatusChanged")),
							Status = (ArticleStatus)(reader.IsDBNull(reader.GetOrdinal("lStatusChanged")) ? reader.GetInt("lStatus") : reader.GetInt("lStatusChanged")),
							StatusNumber = reader.IsDBNull(reader.GetOrdinal("lStatusChanged")) ? reader.GetInt("lStatus") : reader.GetInt("lStatusChanged"),
							WithRetirement = !reader.GetBool("fCountable") && (ArticleType)reader.GetInt("lArtikeltypID") != ArticleType.Container && (ArticleType)reader.GetInt("lArtikeltypID") != ArticleType.Haus,
							Acquisition = reader.GetDateTime("dtInbetriebnahme"),
							Retirement = reader.IsDBNull(reader.GetOrdinal("lStatusChanged")) ? reader.GetDateTime("dtAusmusterung") : reader.GetDateTime("dtAusmusterungChanged"),
							Lifespan = reader.GetDouble("dblLebensdauer"),
							EndOfLife = reader.GetDateTime("dtEndOfLife"),
							Quantity = reader.GetBool("fCountable") ? reader.GetDouble("dblMenge") : 0,
							Unit = reader.GetString("strEinheit"),
							IssuedTo = reader.GetBool("fPersMaterial") ? (reader.GetString("strPersMaterialAn").Equals("*") ? AppResources.PersMat2ManyPerson : AppResources.PersMat2NonePerson) : "-",
							IssuedAndAvailable = reader.GetBool("fPersMaterial") && reader.GetBool("fCountable") ? (reader.GetBool("fConsumable") ? reader.GetDouble("dblPersMaterialOut").ToString("F2") + "/" + reader.GetDouble("dblMenge").ToString("F2") : reader.GetDouble("dblPersMaterialOut").ToString("F0") + "/" + (reader.GetDouble("dblMenge") - reader.GetDouble("dblPersMaterialOut")).ToString("F0")) : "-"
						};
					}

					reader.Close();
				}
			}
			catch (Exception ex)
			{
				CxCommon.HandleError("GetArticleDataAsync", ex);
			}

			return await Task.FromResult(article);
		}

		/// <summary>
		/// Lists the direct children of parentArticle sorted by name, shaping each display name and
		/// colour for articleType 0 (all), 1 (issue) or 2 (reclaim).
		/// </summary>
		public static async Task<IEnumerable<Article>> GetArticlesOfAParentAsync(int articleType, Article parentArticle)
		{
			var articles = new List<Article>();

			try
			{
				// The outer select reads from subquery sr and re-joins the article, link and type
				// tables so every column comes from the same link row.
				var sql = "SELECT a.guid AS guid, a.strArtikel, a.fPersMaterial, a.fPersMaterialAvailable, a.fForeignArtikel,\r\n" +
						  "\t\t\t\t\t\t\t\t\ta.strPersMaterialAn, a.dblMenge, dblPersMaterialOut,\r\n" +
						  "\t\t\t\t\t\t\t\t\tl.guid AS guidLink, l.strParent, l.guidParent,\r\n" +
						  "\t\t\t\t\t\t\t\t\tt.fCountable, t.fConsumable, t.lIconIndex\r\n" +
						  "\t\t\t\t\t\t\t\tFROM ";

				// The subquery picks the article and link guids under the parent; its extra
				// columns are not selected by the outer query.
				sql += string.Format("(SELECT a.guid AS guid, l.guid AS guidLink, 0, '4_{0}_' || guidMandant\r\n" +
									 "\t\t\t\t\t\t\t\t\t\tFROM syncArtikel a\r\n" +
									 "\t\t\t\t\t\t\t\t\t\t\tJOIN syncArtikellink l ON a.guid = l.guidArtikel\r\n" +
									 "\t\t\t\t\t\t\t\t\t\tWHERE (l.guidParent = '{1}') ", Security.SEC_DATEN_MANDANT_ARTIKEL, parentArticle.Guid);

				if (articleType == 1) // => Issue
				{
					sql += "AND (a.fPersMaterial=1 OR l.fHasChild=1) ";
				}
				else if (articleType == 2) // => Reclaim
				{
					sql += "AND (a.fPersMaterialAvailable=1 OR l.fHasChild=1) ";
				}

				// Joining the link on both article guid and sr.guidLink yields one row per link,
				// so an article linked twice under this parent is listed twice.
				sql += ") sr\r\n" +
					   "\t\t\t\t\t\tJOIN syncArtikel a ON sr.guid = a.guid\r\n" +
					   "\t\t\t\t\t\tJOIN syncArtikellink l ON a.guid = l.guidArtikel AND sr.guidLink = l.guid\r\n" +
					   "\t\t\t\t\t\tJOIN syncArtikeltyp t ON t.guid = a.guidArtikeltyp ";

				// When data rights are on, only articles whose client key, formed from the
				// constant and guidMandant, grants bit 0x1 to the active user are returned.
				if (App.UseSecDataRight())
				{
					sql += string.Format("JOIN syncCxSec sec ON '4_{0}_' || a.guidMandant = sec.strFunctionKey AND sec.lRight & 0x1 = 0x1\r\n" +
										 "\t\t\t\t\t\t\t\t\t\t\tJOIN CxSecUser ON sec.lSecUserID = CxSecUser.lCxSecUserID AND CxSecUser.strUserID = '{1}' ", Security.SEC_DATEN_MANDANT_ARTIKEL, QuoteLiteral(CxSec.GetActiveUser()));
				}

				// ORDER BY must come last, after the optional security joins have been appended.
				sql += "ORDER BY a.strArtikel";

				using (var dbCon = CxDatabase.GetOpenDBConnection)
				using (var cmd = new CxDBCommand(sql, dbCon))
				{
					var reader = cmd.ExecuteReader();
					
					while (reader.Read())
					{
						string displayName = string.Empty;
						// For type 0 the plain name is shown; otherwise personal material gets its
						// issue figures after a " | " separator.
						if (articleType == 0)
						{ // => All
							displayName = reader.GetString("strArtikel");
						}
						else if (reader.GetBool("fPersMaterial"))
						{
							if (reader.GetBool("fCountable") && !reader.GetBool("fConsumable"))
							{ // nicht verbrauchend
								// Non-consumable counts show issued/remaining, e.g. 2 issued of 5
								// gives "Name | 2/3".
								displayName = reader.GetString("strArtikel") + " | " + reader.GetDouble("dblPersMaterialOut").ToString("F0") + "/" + (reader.GetDouble("dblMenge") - reader.GetDouble("dblPersMaterialOut")).ToString("F0");
							}
							else if (reader.GetBool("fCountable") && reader.GetBool("fConsumable"))
							{ // verbrauchend
								// Consumable counts show issued/total with two decimals, e.g.
								// "Name | 1.50/4.00".
								displayName = reader.GetString("strArtikel") + " | " + reader.GetDouble("dblPersMaterialOut").ToString("F2") + "/" + reader.GetDouble("dblMenge").ToString("F2");
							}
							else
							{
								// Non-countable personal material shows strPersMaterialAn as
								// stored.
								displayName = reader.GetString("strArtikel") + " | " + reader.GetString("strPersMaterialAn");
							}
						}
						else
						{
							displayName = reader.GetString("strArtikel");
						}

						Color foregroundColor = App.TextColor;
						if (reader.GetBool("fForeignArtikel"))
						{ // Fremdkörper
							foregroundColor = App.ForeignArtikelColor;
						}
						// This check runs after the foreign colour is set, so an article that is
						// foreign and not eligible for the chosen action shows the
						// not-personal-material colour.
						if (articleType == 1 && !reader.GetBool("fPersMaterial"))
						{ // => Issue
							foregroundColor = App.NotPersMaterialColor;
						}
						else if (articleType == 2 && !reader.GetBool("fPersMaterialAvailable"))
						{ // => Reclaim
							foregroundColor = App.NotPersMaterialColor;
						}

						articles.Add(new Article()
						{
							Guid = reader.GetGuid("guid"),
							ArticleLink = new ArticleLink()
							{
								Guid = reader.GetGuid("guidLink"),
								ParentName = reader.GetString("strParent"),
								ParentGuid = reader.GetGuid("guidParent")
							},
							IconIndex = reader.GetInt("lIconIndex"),
							Name = displayName,
							Label = reader.GetString("strArtikel"),
							ForegroundColor = foregroundColor
						});
					}
					
					reader.Close();
				}
			}
			catch (Exception ex)
			{
				CxCommon.HandleError("GetArticlesOfAParentAsync", ex);
			}

			return await Task.FromResult(articles);
		}

		/// <summary>
		/// Searches articles matching the caller's SQL condition plus every word of searchValue,
		/// sorted by name; articleWhere is inserted as raw SQL and must not be empty, because
		/// "WHERE" is always written.
		/// </summary>
		public static async Task<IEnumerable<Article>> GetArticlesAsync(string searchValue, string articleWhere)
		{
			var articles = new List<Article>();

			try
			{
				var searchfield = CxCommon.GetSetting("PrimaryArtikelSearchField").ToUpper();

				string sql = "SELECT a.guid, a.strArtikel, a.fForeignArtikel, a.strIdentifikation || ' ' || a.strArtikelNr || ' ' || a.strSerienNr AS col3, t.lIconIndex\r\n" +
							 "\t\t\t\t\t\t\t\tFROM syncArtikel a\r\n" +
							 "\t\t\t\t\t\t\t\tJOIN syncArtikeltyp t ON t.guid = a.guidArtikeltyp ";

				if (App.UseSecDataRight())
				{
					sql += string.Format("JOIN syncCxSec sec ON '4_{0}_' || a.guidMandant = sec.strFunctionKey AND sec.lRight & 0x1 = 0x1\r\n" +
										 "\t\t\t\t\t\t\t\t\t\t\tJOIN CxSecUser ON sec.lSecUserID = CxSecUser.lCxSecUserID AND CxSecUser.strUserID = '{1}' ", Security.SEC_DATEN_MANDANT_ARTIKEL, QuoteLiteral(CxSec.GetActiveUser()));
				}

				sql += string.Format("WHERE {0} ", articleWhere);

				if (!string.IsNullOrEmpty(searchValue))
				{
					// Single quotes are doubled before splitting, so each word can be placed
					// inside a quoted LIKE literal; two spaces in a row produce an empty word
					// whose pattern matches any non-null value.
					var words = searchValue.Replace("'", "''").Split(' ');
					foreach (var word in words)
					{
						string where = string.Empty;

						// Within one word the chosen fields are ORed as prefix matches, and each
						// word adds its own AND group, so every word must match somewhere.
						if (searchfield.IndexOf('A') != -1)
						{
							where = string.Format("AND (strArtikelNr LIKE '{0}%' ", word);
						}
						if (searchfield.IndexOf('S') != -1)
						{
							if (string.IsNullOrEmpty(where))
							{
								where = string.Format("AND (strSerienNr LIKE '{0}%' ", word);
							}
							else
							{
								where += string.Format("OR strSerienNr LIKE '{0}%' ", word);
							}
						}
						if (searchfield.IndexOf('I') != -1)
						{
							if (string.IsNullOrEmpty(where))
							{
								where = string.Format("AND (strIdentifikation LIKE '{0}%' ", word);
							}
							else
							{
								where += string.Format("OR strIdentifikation LIKE '{0}%' ", word);
							}
						}
						// With no letter set, the word is matched anywhere in the joined text of
						// all four fields; for example setting "AS" and word 12 gives "AND
						// (strArtikelNr LIKE '12%' OR strSerienNr LIKE '12%' ) ".
						if (string.IsNullOrEmpty(where))
						{
							where = string.Format("AND (strArtikelNr || ' ' || strSerienNr || ' ' || strIdentifikation || ' ' || strArtikel) LIKE '%{0}%' ", word);
						}
						else
						{
							where += ") ";
						}

						sql += where;
					}
				}

				sql += "ORDER BY a.strArtikel";

				using (var dbCon = CxDatabase.GetOpenDBConnection)
				using (var cmd = new CxDBCommand(sql, dbCon))
				{
					var reader = cmd.ExecuteReader();
					
					while (reader.Read())
					{
						articles.Add(new Article()
						{
							Guid = reader.GetGuid("guid"),
							IconIndex = reader.GetInt("lIconIndex"),
							Label = reader.GetString("strArtikel"),
							Detail = await GetParentBezeichnung(reader.GetGuid("guid"))
						});
					}
					
					reader.Close();
				}
			}
			catch (Exception ex)
			{
				CxCommon.HandleError("GetArticlesAsync", ex);
			}

			return await Task.FromResult(articles);
		}

		/// <summary>
		/// Converts the value to text and doubles each single quote so it can sit inside a quoted
		/// SQL literal; null yields an empty string.
		/// </summary>
		private static string QuoteLiteral(object value)
		{
			return Convert.ToString(value)?.Replace("'", "''") ?? string.Empty;
		}

		/// <summary>
		/// Returns the parent name of the article's only link, the MultipleInLink text when it has
		/// two or more links, the NotInLink text when it has none, and "???" for an empty guid.
		/// </summary>
		public static async Task<string> GetParentBezeichnung(Guid guid)
		{
			var res = AppResources.NotInLink;

			try
			{
				if (guid != Guid.Empty)
				{
					using (var dbCon = CxDatabase.GetOpenDBConnection)
					using (var cmd = new CxDBCommand($"SELECT strParent FROM syncArtikellink WHERE guidArtikel = '{guid}'", dbCon))
					{
						var reader = cmd.ExecuteReader();
						int ctr = 0;
						
						while (reader.Read())
						{
							ctr++;
							
							res = reader.GetString("strParent");
							// With two links the first pass stores the first parent, the second
							// stores the other and is then replaced by the multiple text, and the
							// loop stops without reading further rows.
							if (ctr > 1)
							{
								res = AppResources.MultipleInLink;
								break;
							}
						}
						
						reader.Close();
					}
				}
				else
				{
					res = "???";
				}
			}
			catch (Exception ex)
			{
				CxCommon.HandleError("GetParentBezeichnung", ex);
			}

			return await Task.FromResult(res);
		}

		/// <summary>
		/// Replaces the article's pending edit row, so after a successful call there is exactly one
		/// syncArtikelChanged row for this guid, holding the current values.
		/// </summary>
		public static void Update(Article article)
		{
			try
			{
				using (var dbCon = CxDatabase.GetOpenDBConnection)
				{
					// The old row is deleted first because a fresh row is inserted each time
					// rather than updated in place.
					CxDatabase.ExecSQL($"DELETE FROM syncArtikelChanged WHERE guid = '{article.Guid}' ");

					using (var cmd = dbCon.CreateCommand())
					{
						// strChange always lists every editable field, so a saved edit marks all
						// of them as changed regardless of which ones differ.
						var sqlUpdate = "|artikelNr|serienNr|identifikation|standort|specs|weight|dimension|status|ausmusterung|";
						cmd.CommandType = System.Data.CommandType.Text;
						// The retirement date and timestamp are formatted straight into the SQL
						// text, while the other values go in as parameters.
						cmd.CommandText = string.Format("INSERT INTO syncArtikelChanged \r\n" +
														"\t\t\t\t\t\t\t\t\t(guid, strArtikelNr, strSerienNr, strIdentifikation, strStandort, strSpecs, dblWeight, strDimension, lStatus, \r\n" +
														"\t\t\t\t\t\t\t\t\t\tdtAusmusterung, strChange, dtTimestamp, strCxSyncPartner) \r\n" +
											"\t\t\t\t\t\t\tVALUES\t(@guid, @strArtikelNr, @strSerienNr, @strIdentifikation, @strStandort, @strSpecs, @dblWeight, @strDimension, @lStatus, \r\n" +
														"\t\t\t\t\t\t\t\t\t\t{0}, @strChange, {1},   '')",
														CxDatabase.SqliteDatetime(article.Retirement),
														CxDatabase.SQL_DATETIME_NOW);

						cmd.Parameters.AddWithValue("@guid", article.Guid);

						// Null or empty strings are stored as empty text, limited to 254
						// characters here and 1024 for the specification.
						cmd.Parameters.AddWithValue("@strArtikelNr", CxDatabase.PSQL(!string.IsNullOrEmpty(article.Number) ? article.Number : string.Empty, 254));
						cmd.Parameters.AddWithValue("@strSerienNr", CxDatabase.PSQL(!string.IsNullOrEmpty(article.SerialNumber) ? article.SerialNumber : string.Empty, 254));
						cmd.Parameters.AddWithValue("@strIdentifikation", CxDatabase.PSQL(!string.IsNullOrEmpty(article.Identification) ? article.Identification : string.Empty, 254));
						cmd.Parameters.AddWithValue("@strStandort", CxDatabase.PSQL(!string.IsNullOrEmpty(article.Location) ? article.Location : string.Empty, 254));
						cmd.Parameters.AddWithValue("@strSpecs", CxDatabase.PSQL(!string.IsNullOrEmpty(article.Specification) ? article.Specification : string.Empty, 1024));
						cmd.Parameters.AddWithValue("@dblWeight", article.Weight);
						cmd.Parameters.AddWithValue("@strDimension", CxDatabase.PSQL(!string.IsNullOrEmpty(article.Dimension) ? article.Dimension : string.Empty, 254));
						// The status is stored as its integer value, matching the int that
						// GetArticleDataAsync casts back to ArticleStatus.
						cmd.Parameters.AddWithValue("@lStatus", ((int)article.Status));
						cmd.Parameters.AddWithValue("@strChange", sqlUpdate);

						cmd.ExecuteNonQuery();
					}
				}
			}
			catch (Exception ex)
			{
				CxCommon.HandleError(MethodBase.GetCurrentMethod().Name, ex);
			}
		}
	}
}
