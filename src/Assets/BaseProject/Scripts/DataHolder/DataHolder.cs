/// <summary>
/// Used to transfer data to and from the save file. Use the geta and setters in the classes which inhert
/// IDataHolderConverter.
/// </summary>
using System;
using System.Collections.Generic;
using UnityEngine;

using Object = UnityEngine.Object;

namespace Torsarix.DataHolder
{
    /// <summary>
    /// Stores values in one array per kind: string, float, int, bool and Unity object. A type-name
    /// array holds one entry per top-level item. Each array has its own cursor, and both writing
    /// and reading advance it. Objects must therefore be read back with the same calls, in the same
    /// order, as they were written. The cursors are private and not marked with SerializeField, so
    /// only the arrays and the assigned flag are meant to be saved.
    /// </summary>
    [Serializable]
    public class DataHolder
    {
        /// <summary>
        /// Write and read cursors, one per array; CreateDataHolder leaves them at the end of each
        /// array.
        /// </summary>
        private int currentIndexType = 0;
        private int currentIndexString = 0;
        private int currentIndexFloat = 0;
        private int currentIndexInt = 0;
        private int currentIndexBool = 0;
        private int currentIndexUnityObject = 0;

        [SerializeField]
        bool assigned = false;
        [SerializeField]
        string[] typeStringArray;
        [SerializeField]
        string[] stringArray;
        [SerializeField]
        float[] floatArray;
        [SerializeField]
        int[] intArray;
        [SerializeField]
        bool[] boolArray;
        [SerializeField]
        Object[] unityObjectArray;
        /// <summary>
        /// Argument list for invoking the parameterless constructor in CreateInstance.
        /// </summary>
        private static readonly object[] Empty = new object[0];

        static Dictionary<string, int> dh = new Dictionary<string, int>();
        static Dictionary<string, int> di = new Dictionary<string, int>();

        /// <summary>
        /// Reads the next type entry. "null" yields default(T), and "UnityObject" yields the next
        /// Unity object. Any other entry is treated as a type name: the type is built with its
        /// parameterless constructor and then fills itself from the holder. The type cursor moves
        /// on only after MakeFromDataHolder returns.
        /// </summary>
        public T CreateInstance<T>(DataHolder dataHolder) where T : IDataHolderConverterable, new()
        {
            switch (typeStringArray[currentIndexType])
            {
                case "null":
                {
                    currentIndexType++;
                    return default(T);
                }
                case "UnityObject":
                {
                    object obj = dataHolder.unityObjectArray[currentIndexUnityObject];
                    currentIndexUnityObject++;
                    currentIndexType++;
                    return (T) obj;
                }
                default:
                {
                    // Type.GetType returns null for a name it cannot resolve, so the stored name
                    // must be one it can find.
                    T t = (T) System.Type.GetType(typeStringArray[currentIndexType]).GetConstructor(
                        System.Type.EmptyTypes).Invoke(Empty);
                    t.MakeFromDataHolder(dataHolder);
                    currentIndexType++;
                    return t;
                }
            }
        }

        /// <summary>
        /// Same three cases as the overload above, except the caller's factory builds the object
        /// from the stored type string instead of reflection.
        /// </summary>
        public T CreateInstance<T>(DataHolder dataHolder, Func<string, T> construnctionFunk)
            where T : IDataHolderConverterable, new()
        {
            switch (typeStringArray[currentIndexType])
            {
                case "null":
                {
                    currentIndexType++;
                    return default(T);
                }
                case "UnityObject":
                {
                    object obj = dataHolder.unityObjectArray[currentIndexUnityObject];
                    currentIndexUnityObject++;
                    currentIndexType++;
                    return (T) obj;
                }
                default:
                {
                    T t = construnctionFunk.Invoke(typeStringArray[currentIndexType]);
                    t.MakeFromDataHolder(dataHolder);
                    currentIndexType++;
                    return t;
                }
            }
        }

        /// <summary>
        /// typeStringArray is sized to the item count, so more AddType/AddNull calls than items
        /// throw IndexOutOfRangeException.
        /// </summary>
        private void AddType(string typeString)
        {
            typeStringArray[currentIndexType] = typeString;
            currentIndexType++;
        }

        private void AddNull()
        {
            typeStringArray[currentIndexType] = "null";
            currentIndexType++;
        }

        /// <summary>
        /// Each AddData overload writes at its cursor into an array sized from the converters'
        /// GetLengths totals. Writing more values of a kind than were declared throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void AddData(string stringData)
        {
            stringArray[currentIndexString] = stringData;
            currentIndexString++;
        }

        public void AddData(float floatData)
        {
            floatArray[currentIndexFloat] = floatData;
            currentIndexFloat++;
        }

        public void AddData(int intData)
        {
            intArray[currentIndexInt] = intData;
            currentIndexInt++;
        }

        public void AddData(bool boolData)
        {
            boolArray[currentIndexBool] = boolData;
            currentIndexBool++;
        }

        public void AddData(Object unityObject)
        {
            unityObjectArray[currentIndexUnityObject] = unityObject;
            currentIndexUnityObject++;
        }

        /// <summary>
        /// Writes the "UnityObject" marker together with the object, which is the pair
        /// CreateInstance's UnityObject case consumes.
        /// </summary>
        public void AddWholeUnityObject(Object unityObject)
        {
            typeStringArray[currentIndexType] = "UnityObject";
            currentIndexType++;
            AddData(unityObject);
        }

        /// <summary>
        /// Advancing first and then reading index minus one returns the slot at the old cursor, as
        /// a post-increment read would.
        /// </summary>
        public string GetString()
        {
            currentIndexString++;
            return stringArray[currentIndexString - 1];
        }

        public float GetFloat()
        {
            currentIndexFloat++;
            return floatArray[currentIndexFloat - 1];
        }

        public int GetInt()
        {
            currentIndexInt++;
            return intArray[currentIndexInt - 1];
        }

        public bool GetBool()
        {
            currentIndexBool++;
            return boolArray[currentIndexBool - 1];
        }

        public Object GetUnityObject()
        {
            currentIndexUnityObject++;
            return unityObjectArray[currentIndexUnityObject - 1];
        }

        /// <summary>
        /// True for holders built by CreateDataHolder; a plain new DataHolder() keeps false.
        /// </summary>
        public bool IsAssignde()
        {
            return assigned;
        }

        /// <summary>
        /// Needed between writing and reading, because CreateDataHolder returns with every cursor
        /// past its last written slot.
        /// </summary>
        public void ResetIndex()
        {
            currentIndexType = 0;
            currentIndexBool= 0;
            currentIndexString = 0;
            currentIndexInt = 0;
            currentIndexFloat = 0;
            currentIndexUnityObject = 0;
        }

        /// <summary>
        /// Works in three passes over the items: sum the declared lengths and allocate the arrays,
        /// record one type entry per item, then let each item write its data. For example, items
        /// [A, null], where A declares 2 strings and 1 int, give a 2-string array, a 1-int array,
        /// empty others, and types [A's type string, "null"].
        /// </summary>
        public static DataHolder CreateDataHolder(IDataHolderConverterable[] iData)
        {
            DataHolder dataHolder = new DataHolder();
            dataHolder.assigned = true;

            dataHolder.typeStringArray = new string[iData.Length];

            //Handle types
            int stringArrayLength = 0;
            int floatArrayLength = 0;
            int intArrayLength = 0;
            int boolArrayLength = 0;
            int unityObjectArrayLength = 0;
            for (int i = 0; i < iData.Length; i++)
            {
                // Null items add no lengths but still get a "null" type slot in the second pass.
                if (iData[i] == null)
                {
                    continue;
                }

                iData[i].GetLengths(out int stringLength, out int floatLength, out int intLength, out int boolLength,
                    out int unityObjectLength);

                stringArrayLength += stringLength;
                floatArrayLength += floatLength;
                intArrayLength += intLength;
                boolArrayLength += boolLength;
                unityObjectArrayLength += unityObjectLength;
            }

            dataHolder.stringArray = new string[stringArrayLength];
            dataHolder.floatArray = new float[floatArrayLength];
            dataHolder.intArray = new int[intArrayLength];
            dataHolder.boolArray = new bool[boolArrayLength];
            dataHolder.unityObjectArray = new Object[unityObjectArrayLength];

            for (int i = 0; i < iData.Length; i++)
            {
                if (iData[i] != null)
                {
                    dataHolder.AddType(iData[i].GetTypeString());
                }
                else
                {
                    dataHolder.AddNull();
                }
            }

            // The order of these writes is the order readers must follow; ?. skips null items.
            for (int i = 0; i < iData.Length; i++)
            {
                iData[i]?.ToDataHolder(dataHolder);
            }

            // The cursors are not reset here, so call ResetIndex before reading from this same
            // instance.
            return dataHolder;
        }
    }
}
