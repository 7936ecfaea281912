namespace Torsarix.DataHolder
{
    // A type DataHolder can pack into its arrays and rebuild.
    public interface IDataHolderConverterable
    {
        void GetLengths(out int stringLength, out int floatLength, out int intLength, out int boolLength, out int unityObjectLength);
        string GetTypeString();
        void ToDataHolder(DataHolder dataHolder);
        void MakeFromDataHolder(DataHolder dataHolder);
    }
}
