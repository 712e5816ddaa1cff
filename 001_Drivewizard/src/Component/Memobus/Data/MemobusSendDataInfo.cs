/*
 * Holds two caller-supplied arrays, parameter list indexes and parameter number strings. They are
 * stored by reference without copying, and both stay null until their setters are called.
 */
namespace DriveWizard.Component.Memobus.Data
{
    public class MemobusSendDataInfo
    {
        private int[] mParamListIndex;
        private string[] mParamsNo;

        public MemobusSendDataInfo()
        {
        }

        public virtual void SetParamListIndex(int[] paramList)
        {
            this.mParamListIndex = paramList;
        }

        public virtual int[] GetParamListIndex()
        {
            return mParamListIndex;
        }

        public virtual void SetParamNo(string[] paramNo)
        {
            this.mParamsNo = paramNo;
        }

        public virtual string[] GetParamNo()
        {
            return mParamsNo;
        }
    }
}
