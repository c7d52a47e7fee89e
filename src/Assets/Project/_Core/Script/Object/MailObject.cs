/*
 * Holds one mail entry: the product it carries and its amount, an index, a uniqueness flag, and
 * received and expiry times, all set to neutral defaults on construction.
 */
using HDModel;

public class MailObject
{
    public SecValueInt32 mUniqueIndex;
    public DefineEnum.MailProductType mProductType;
    public SecValueInt64 mProductValue;
    public bool mUnique;

    public System.DateTime mGetDate;
    public System.DateTime mExpirationDate;

    public MailObject()
    {
        mProductType = DefineEnum.MailProductType.None;
        mUniqueIndex = new SecValueInt32(5);
        mUniqueIndex.Value = 0;
        mProductValue = new SecValueInt64(5);
        mProductValue.Value = 0;
        mUnique = false;
        // Both dates default to the Unix epoch in UTC.
        mGetDate = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        mExpirationDate = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
    }
}
