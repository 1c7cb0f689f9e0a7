/*
 * Column data type codes named in the ADO style, stored in TableHelper.SColumnInfo as produced by
 * CxDatabase.MakeAdoTypeFromSqliteType. The values are not sequential, so code compares named
 * members rather than ranges.
 */
namespace ObvaZo.Mobile.CxPool
{
	public enum DataTypeEnum
	{
		adEmpty = 0,
		adTinyInt = 16,
		adSmallInt = 2,
		adInteger = 3,
		adBigInt = 20,
		adUnsignedTinyInt = 17,
		adUnsignedSmallInt = 18,
		adUnsignedInt = 19,
		adUnsignedBigInt = 21,
		adSingle = 4,
		adDouble = 5,
		adCurrency = 6,
		adDecimal = 14,
		adNumeric = 131,
		adBoolean = 11,
		adError = 10,
		adUserDefined = 132,
		adVariant = 12,
		adIDispatch = 9,
		adIUnknown = 13,
		adGUID = 72,
		adDate = 7,
		adDBDate = 133,
		adDBTime = 134,
		adDBTimeStamp = 135,
		adBSTR = 8,
		adChar = 129,
		adVarChar = 200,
		adLongVarChar = 201,
		adWChar = 130,
		adVarWChar = 202,
		adLongVarWChar = 203,
		adBinary = 128,
		adVarBinary = 204,
		adLongVarBinary = 205,
		adChapter = 136,
		adFileTime = 64,
		adPropVariant = 138,
		adVarNumeric = 139,
		adArray = 8192
	};
}
