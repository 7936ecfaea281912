/*
 * Round-trips converterable objects through DataHolder and checks that values, shared references
 * and null entries come back in their original order. Item writes one value of each of the five
 * kinds and reads them back with the matching getters, while Asset stores only itself as a Unity
 * object. Each test packs an array with CreateDataHolder, calls ResetIndex, then calls
 * CreateInstance once per packed element. The assembly attribute turns off parallel runs because
 * the game tests change shared statics such as Application.persistentDataPath.
 */
using Torsarix.DataHolder;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DataHolderTests
{
    public class Item : IDataHolderConverterable
    {
        public string Label;
        public float Weight;
        public int Count;
        public bool Flag;
        public Object Icon;

        /// <summary>
        /// Reports one value of each kind, matching the five AddData calls in ToDataHolder and the
        /// five reads in MakeFromDataHolder.
        /// </summary>
        public void GetLengths(out int stringLength, out int floatLength, out int intLength, out int boolLength, out int unityObjectLength)
        {
            stringLength = floatLength = intLength = boolLength = unityObjectLength = 1;
        }

        public string GetTypeString() => typeof(Item).AssemblyQualifiedName;

        public void ToDataHolder(DataHolder dataHolder)
        {
            dataHolder.AddData(Label);
            dataHolder.AddData(Weight);
            dataHolder.AddData(Count);
            dataHolder.AddData(Flag);
            dataHolder.AddData(Icon);
        }

        /// <summary>
        /// Reads the values back in the order ToDataHolder added them; the second item's unset Icon
        /// comes back as null here.
        /// </summary>
        public void MakeFromDataHolder(DataHolder dataHolder)
        {
            Label = dataHolder.GetString();
            Weight = dataHolder.GetFloat();
            Count = dataHolder.GetInt();
            Flag = dataHolder.GetBool();
            Icon = dataHolder.GetUnityObject();
        }
    }

    /// <summary>
    /// Packs itself as its one Unity-object value and rebuilds nothing in MakeFromDataHolder, so
    /// the test below expects the very same instances back.
    /// </summary>
    public class Asset : ScriptableObject, IDataHolderConverterable
    {
        public void GetLengths(out int stringLength, out int floatLength, out int intLength, out int boolLength, out int unityObjectLength)
        {
            stringLength = floatLength = intLength = boolLength = 0;
            unityObjectLength = 1;
        }

        public string GetTypeString() => "UnityObject";
        public void ToDataHolder(DataHolder dataHolder) => dataHolder.AddData(this);
        public void MakeFromDataHolder(DataHolder dataHolder) { }
    }

    /// <summary>
    /// Runs once with the generic CreateInstance and once with the overload whose callback receives
    /// the packed type string.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void PackedObjectsAndNullsComeBackInOrder(bool withConstructionFunction)
    {
        var icon = new Sprite("icon");
        var items = new IDataHolderConverterable[]
        {
            new Item { Label = "first", Weight = 1.5f, Count = 3, Flag = true, Icon = icon },
            null,
            new Item { Label = "second", Weight = -2f, Count = 7, Flag = false },
        };
        var holder = DataHolder.CreateDataHolder(items);
        Assert.True(holder.IsAssignde());
        holder.ResetIndex();
        string typeSeen = null;
        // One CreateInstance call per packed element, the null one included; the asserts expect
        // that slot back as null with the third element after it.
        var back = new Item[items.Length];
        for (int i = 0; i < back.Length; i++)
            back[i] = withConstructionFunction
                ? holder.CreateInstance(holder, type => { typeSeen = type; return new Item(); })
                : holder.CreateInstance<Item>(holder);

        Assert.Equal(("first", 1.5f, 3, true), (back[0].Label, back[0].Weight, back[0].Count, back[0].Flag));
        Assert.Same(icon, back[0].Icon);
        Assert.Null(back[1]);
        Assert.Equal(("second", -2f, 7, false), (back[2].Label, back[2].Weight, back[2].Count, back[2].Flag));
        Assert.Null(back[2].Icon);
        if (withConstructionFunction)
            Assert.Equal(typeof(Item).AssemblyQualifiedName, typeSeen);
    }

    [Fact]
    public void WholeUnityObjectsComeBackAsTheSameObjects()
    {
        var first = ScriptableObject.CreateInstance<Asset>();
        var second = ScriptableObject.CreateInstance<Asset>();
        var holder = DataHolder.CreateDataHolder(new IDataHolderConverterable[] { first, null, second });
        holder.ResetIndex();
        Assert.Same(first, holder.CreateInstance<Asset>(holder));
        Assert.Null(holder.CreateInstance<Asset>(holder));
        Assert.Same(second, holder.CreateInstance<Asset>(holder));
    }
}
