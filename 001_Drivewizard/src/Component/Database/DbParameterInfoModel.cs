/*
 * Holds an inverter id and its parameter list. Each Item keeps a surrogate key, a parameter number
 * and two addresses, and can be created only within this assembly, bound to its owning model.
 */
using System.Collections.Generic;

namespace DriveWizard.Component.Database
{
    public class DbParameterInfoModel
    {
        public class Item
        {
            public int srgKey;

            public string parameterNo;

            public int address;

            public int new_address;

            private readonly DbParameterInfoModel _enclosing;

            internal Item(DbParameterInfoModel _enclosing)
            {
                this._enclosing = _enclosing;
            }
        }

        public string inverterId;

        public List<Item> parameterList = new List<Item>();
    }
}
