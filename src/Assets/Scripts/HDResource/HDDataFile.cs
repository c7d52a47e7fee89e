using System.Globalization;
using UnityEngine;

// Base of every *Data table. A table is the TextAsset Resources "Data/<name>": tab-separated rows,
// the first row holds the column names, lines starting with '#' are comments.
// readRow() takes the row's columns in order with getInt/getFloat/getString.
public abstract class HDDataFile
{
    private string mFileName;
    private string[] mColumns;
    private int mColumnIndex;

    protected HDDataFile(string fileName)
    {
        mFileName = fileName;
    }

    public void LoadAll()
    {
        TextAsset asset = Resources.Load<TextAsset>("Data/" + mFileName);
        if (asset == null)
        {
            Debug.LogError("Data file not found : " + mFileName);
            return;
        }

        bool header = true;
        foreach (string raw in asset.text.Split('\n'))
        {
            string line = raw.TrimEnd('\r');
            if (line.Length == 0 || line[0] == '#')
                continue;
            if (header)
            {
                header = false;
                continue;
            }
            mColumns = line.Split('\t');
            mColumnIndex = 0;
            readRow();
        }
    }

    protected abstract void readRow();

    protected string getString()
    {
        return mColumns[mColumnIndex++];
    }

    protected int getInt()
    {
        return int.Parse(getString(), CultureInfo.InvariantCulture);
    }

    protected float getFloat()
    {
        return float.Parse(getString(), CultureInfo.InvariantCulture);
    }
}
