/*
 * One paytable row for the multihand view. It keeps a base payout, a bet multiple and a win count,
 * and its labels show the payout times the multiple and the count.
 */
using UnityEngine;
using TMPro;

namespace Ixlaria
{
    public class MultihandPaytableItem : MonoBehaviour
    {
        public TextMeshProUGUI nameLabel;
        public TextMeshProUGUI valueLabel;
        public TextMeshProUGUI countLabel;

        /// <summary>
        /// Base payout per credit; the label shows value * multiple, e.g. 50 at multiple 5 shows
        /// 250.
        /// </summary>
        int value = 1;
        int multiple = 1;
        int count = 1;

        public VideoPokerGame.PokerHandType winResult { get; set; }

        // Start is called before the first frame update
        void Start()
        {
        
        }

        public void setName(string name)
        {
            nameLabel.text = name;
        }

        public void setValue(int value)
        {
            this.value = value;
            valueLabel.text = (value * multiple).ToString();
        }

        public void setCount(int value)
        {
            count = value;
            countLabel.text = value.ToString();
        }

        /// <summary>
        /// Adds one win for this row's hand; the tally keeps growing until setCount resets it.
        /// </summary>
        public void addWin()
        {
            count += 1;
            countLabel.text = count.ToString();
        }

        public void setMultiple(int multiple)
        {
            this.multiple = multiple;

            // The label is refreshed only once a name has been set, so callers set nameLabel
            // before changing the multiple; setValue refreshes regardless.
            if (nameLabel.text != string.Empty)
                valueLabel.text = (value * multiple).ToString();
        }

        // Update is called once per frame
        void Update()
        {
        
        }
    }
}
