/*
 * Hands out one lazily created factory instance that builds or refreshes a slot for each statistic
 * value.
 */
namespace pelvabex.statistic.gui.renderitems;

using pelvabex.statistic.helper;
using pelvabex.statistic.values;


public class StatisticValueSlotFactory : java.lang.ObjectJava {
  public static StatisticValueSlotFactory THIS;

  /**
   * Get the single StatisticValueSlotFactory instance for the application.
   * @return Instance of the class
   **/
  public static StatisticValueSlotFactory getInstance() {
    if (THIS == null) {
      lock (typeof (StatisticValueSlotFactory)) {
        // Checked again inside the lock so that two threads racing here create only one instance.
        if (THIS == null) {
          THIS = new StatisticValueSlotFactory();
        }
      }
    }

    return THIS;
  }

  /// <summary>
  /// Existing slots are reused through init when their count matches the values; otherwise a new
  /// array is built. Each value must be an AStatisticValue, or the cast throws.
  /// </summary>
  public virtual StatisticValueSlot[] createSlots(StatisticValueSlot[] slots, object[] _statisticvalue,
      Position _frame) {
    int count = _statisticvalue.Length;

    if (slots == null || slots.Length != _statisticvalue.Length) {
      slots = new StatisticValueSlot[_statisticvalue.Length];

      for (int i = 0; i < _statisticvalue.Length; i++) {
        slots[i] = new StatisticValueSlot((AStatisticValue) _statisticvalue[i], _frame);
        // Tells each slot how many slots follow it: with three values, the slots get 2, 1 and 0.
        slots[i].setNumberOfNextSlots(count = count - 1);
      }
    }
    else {
      for (int i = 0; i < _statisticvalue.Length; i++) {
        slots[i].init((AStatisticValue) _statisticvalue[i], _frame);
        slots[i].setNumberOfNextSlots(count = count - 1);
      }
    }
    return slots;
  }

  internal StatisticValueSlotFactory() {
  }
}
