// Stand-in for Grasshopper: the component model, its parameters and the host's solve.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Grasshopper.Kernel
{
    public enum GH_ParamAccess { item, list, tree }

    public enum GH_Exposure { primary = 2, secondary = 4, tertiary = 8, hidden = -1 }

    public enum GH_LoadingInstruction { Proceed, Abort }

    public abstract class GH_AssemblyInfo
    {
        public virtual string Name => null;
        public virtual System.Drawing.Bitmap Icon => null;
        public virtual string Description => null;
        public virtual Guid Id => Guid.Empty;
        public virtual string AuthorName => null;
        public virtual string AuthorContact => null;
        public virtual string AssemblyVersion => null;
    }

    public abstract class GH_AssemblyPriority
    {
        public abstract GH_LoadingInstruction PriorityLoad();
    }

    public class GH_Param
    {
        public string Name { get; set; }
        public string NickName { get; set; }
        public string Description { get; set; }
        public GH_ParamAccess Access { get; set; }
        public bool Optional { get; set; }
    }

    public interface IGH_DataAccess
    {
        bool GetData<T>(int index, ref T destination);
        bool GetDataList<T>(int index, List<T> list);
        bool SetData(int index, object data);
        bool SetDataList(int index, IEnumerable data);
    }

    public abstract class GH_Component
    {
        protected GH_Component(string name, string nickname, string description, string category, string subCategory)
        {
            Name = name;
            NickName = nickname;
            Description = description;
            Category = category;
            SubCategory = subCategory;
        }

        public string Name { get; set; }
        public string NickName { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }
        public string SubCategory { get; set; }
        public string Message { get; set; }
        public GH_ComponentParamServer Params { get; } = new GH_ComponentParamServer();

        public abstract Guid ComponentGuid { get; }
        protected virtual System.Drawing.Bitmap Icon => null;
        public virtual GH_Exposure Exposure => GH_Exposure.primary;

        protected abstract void RegisterInputParams(GH_InputParamManager pManager);
        protected abstract void RegisterOutputParams(GH_OutputParamManager pManager);
        protected abstract void SolveInstance(IGH_DataAccess DA);

        bool registered;

        /// <summary>
        /// What the canvas does once per solution: one list per input (empty = not wired), one
        /// list per output back (empty = not set).
        /// </summary>
        public List<object>[] Solve(params List<object>[] inputs)
        {
            // Parameters are registered on the first Solve, so Params stays empty until a
            // component is solved once; Grasshopper registers them when the component is
            // constructed.
            if (!registered)
            {
                RegisterInputParams(new GH_InputParamManager(Params.Input));
                RegisterOutputParams(new GH_OutputParamManager(Params.Output));
                registered = true;
            }
            var outputs = new List<object>[Params.Output.Count];
            for (int i = 0; i < outputs.Length; i++) outputs[i] = new List<object>();
            SolveInstance(new DataAccess(Params, inputs, outputs));
            return outputs;
        }

        public class GH_ComponentParamServer
        {
            public List<GH_Param> Input { get; } = new List<GH_Param>();
            public List<GH_Param> Output { get; } = new List<GH_Param>();
        }

        public abstract class GH_ParamManager
        {
            protected readonly List<GH_Param> list;

            protected GH_ParamManager(List<GH_Param> list) { this.list = list; }

            public GH_Param this[int index] => list[index];

            protected int Add(string name, string nickname, string description, GH_ParamAccess access)
            {
                list.Add(new GH_Param { Name = name, NickName = nickname, Description = description, Access = access });
                return list.Count - 1;
            }

            public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access = GH_ParamAccess.item) => Add(name, nickname, description, access);
            public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access = GH_ParamAccess.item) => Add(name, nickname, description, access);
            public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access = GH_ParamAccess.item) => Add(name, nickname, description, access);
            public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access = GH_ParamAccess.item) => Add(name, nickname, description, access);
            public int AddGenericParameter(string name, string nickname, string description, GH_ParamAccess access = GH_ParamAccess.item) => Add(name, nickname, description, access);
            public int AddBrepParameter(string name, string nickname, string description, GH_ParamAccess access = GH_ParamAccess.item) => Add(name, nickname, description, access);
            public int AddCurveParameter(string name, string nickname, string description, GH_ParamAccess access = GH_ParamAccess.item) => Add(name, nickname, description, access);
            public int AddPointParameter(string name, string nickname, string description, GH_ParamAccess access = GH_ParamAccess.item) => Add(name, nickname, description, access);
        }

        public class GH_InputParamManager : GH_ParamManager
        {
            public GH_InputParamManager(List<GH_Param> list) : base(list) { }
        }

        public class GH_OutputParamManager : GH_ParamManager
        {
            public GH_OutputParamManager(List<GH_Param> list) : base(list) { }
        }

        class DataAccess : IGH_DataAccess
        {
            readonly GH_ComponentParamServer parameters;
            readonly List<object>[] inputs;
            readonly List<object>[] outputs;

            public DataAccess(GH_ComponentParamServer parameters, List<object>[] inputs, List<object>[] outputs)
            {
                this.parameters = parameters;
                this.inputs = inputs;
                this.outputs = outputs;
            }

            List<object> Input(int index) =>
                index < inputs.Length && inputs[index] != null ? inputs[index] : new List<object>();

            static bool TryConvert<T>(object value, out T result)
            {
                result = default;
                if (value is T same)
                {
                    result = same;
                    return true;
                }
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(typeof(T)))
                {
                    try
                    {
                        result = (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
                        return true;
                    }
                    catch (Exception) { }
                }
                return false;
            }

            public bool GetData<T>(int index, ref T destination)
            {
                List<object> values = Input(index);
                if (values.Count == 0 || !TryConvert(values[0], out T value)) return false;
                destination = value;
                return true;
            }

            public bool GetDataList<T>(int index, List<T> list)
            {
                List<object> values = Input(index);
                if (values.Count == 0) return false;
                foreach (object v in values)
                {
                    if (TryConvert(v, out T value)) list.Add(value);
                }
                return true;
            }

            public bool SetData(int index, object data)
            {
                if (index < 0 || index >= outputs.Length) return false;
                outputs[index].Clear();
                outputs[index].Add(data);
                return true;
            }

            public bool SetDataList(int index, IEnumerable data)
            {
                if (index < 0 || index >= outputs.Length) return false;
                outputs[index].Clear();
                if (data != null)
                {
                    foreach (object v in data) outputs[index].Add(v);
                }
                return true;
            }
        }
    }
}
