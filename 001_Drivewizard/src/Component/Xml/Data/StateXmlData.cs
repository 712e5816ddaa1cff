/*
 * Holds status definitions read from XML. Each state has a name and a list of trouble solutions,
 * each made of cause and remedy text lists. These sit next to the header from HeaderXmlData and an
 * image list.
 */
using System.Collections.Generic;
using DriveWizard.Application;
using DriveWizard.Component.Utils;

namespace DriveWizard.Component.Xml.Data
{
    public class StateXmlData : HeaderXmlData
    {
        /// <summary>
        /// Xmlの値をフィールドとして持つ
        /// </summary>
        public List<State> states;

        public ImageList imageList;

        public StateXmlData()
        {
            this.states = new List<State>();
            this.imageList = new ImageList();
        }

        /// <summary>
        /// ステータス情報の分類の内容フィールドを定義する
        /// </summary>
        public class State
        {
            public string name;
            public List<TroubleSolution> troubleSolutions;

            /// <summary>
            /// Only stores the owning StateXmlData. The caller still has to add the state to
            /// states.
            /// </summary>
            public State(StateXmlData _enclosing)
            {
                this._enclosing = _enclosing;
                troubleSolutions = new List<TroubleSolution>();
            }

            private readonly StateXmlData _enclosing;

            /// <summary>
            /// アラームに該当する分類の内容フィールドを定義する
            /// </summary>
            public class TroubleSolution
            {
                public List<string> causes;
                public List<string> remedies;

                /// <summary>
                /// Both lists start empty and are independent of each other. Nothing here ties a
                /// cause to a remedy.
                /// </summary>
                public TroubleSolution(State _enclosing)
                {
                    this._enclosing = _enclosing;
                    this.causes = new List<string>();
                    this.remedies = new List<string>();
                }

                private readonly State _enclosing;
            }
        }
    }
}
