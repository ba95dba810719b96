/*
 * Plain data holder for a reward condition, its comparison, end time and status.
 */
using UnityEngine;

public class Attribute
{
	 public virtual int ConditionType{ get; set; }
	 public virtual string ConditionContent{ get; set; }
	 public virtual string ConditionCompare{ get; set; }
	 public virtual string EndTime{ get; set; }
	 public virtual int RewardStatus{ get; set; }
}
