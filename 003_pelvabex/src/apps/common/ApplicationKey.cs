/*
 * Derives a registration key from a device id by XOR-masking its 32-bit words with constants
 * chosen by a key number. createContentKey supplies the current device id when none is given and
 * pads it with ensureKeyLength. It then runs generate and derives the key id from the result with
 * key2id. generate converts the bytes to ints, XORs words 0 to 4 with one mask each, and converts
 * them back to bytes.
 */
namespace pelvabex.apps.common;

using pelvabex.util;

using System;

public class ApplicationKey : ApplicationKeyBase {
  /// <summary>
  /// Always reports key id 1, which generate serves from its trailing default constant set, because
  /// only 2 and 3 have branches of their own.
  /// </summary>
  public static int getKeyId() {
    return 1;
  }

  /// <summary>
  /// Each mask is built from three constants combined with +, - or ^ in int arithmetic, which wraps
  /// on overflow in C#'s default unchecked context rather than throwing. A word is only ever XORed
  /// with its mask, so masking the output ints again with the same key_nr gives back the input
  /// ints. input_long is indexed 0 to 4, so byte2int must yield at least five ints.
  /// </summary>
  public static byte[] generate(int key_nr, byte[] input) {
    // ensure 20 Byte (5 * Int) Key Length
    input = ensureKeyLength(input);

    // convert input bytes to int array
    int[] input_long = byte2int(input);

    int first, second, mixed, third, mask;

    // key_nr 2 and 3 each return from their own block; any other value, including 0, 1 or
    // negatives, falls through to the set after the else-if.
    if (key_nr == 2) {
      first = -523619663;
      second = -599629830;
      mixed = first ^ second;
      third = 424367410;
      mixed = mixed - third;
      mask = mixed - 1460060901;
      input_long[0] = input_long[0] ^ mask;

      first = -381322297;
      second = 475567854;
      mixed = first + second;
      third = -529775232;
      mixed = mixed - third;
      mask = mixed - 334329739;
      input_long[1] = input_long[1] ^ mask;

      first = -618184508;
      second = 573242136;
      mixed = first ^ second;
      third = 768442081;
      mixed = mixed ^ third;
      mask = mixed ^ -940435215;
      input_long[2] = input_long[2] ^ mask;

      first = 186348209;
      second = -501790422;
      mixed = first + second;
      third = 805287761;
      mixed = mixed - third;
      mask = mixed + -202493852;
      input_long[3] = input_long[3] ^ mask;

      first = 914929173;
      second = -939685798;
      mixed = first ^ second;
      third = 316825476;
      mixed = mixed + third;
      mask = mixed + -1949723142;
      input_long[4] = input_long[4] ^ mask;

      return int2byte(input_long);
    }
    else if (key_nr == 3) {
      first = -409799826;
      second = -458161351;
      mixed = first ^ second;
      third = -762450128;
      mixed = mixed ^ third;
      mask = mixed + -91746645;
      input_long[0] = input_long[0] ^ mask;

      first = 236713464;
      second = 435945508;
      mixed = first ^ second;
      third = 840123774;
      mixed = mixed ^ third;
      mask = mixed - 669272243;
      input_long[1] = input_long[1] ^ mask;

      first = 601691212;
      second = 509228278;
      mixed = first ^ second;
      third = 646867990;
      mixed = mixed - third;
      mask = mixed - -1792727150;
      input_long[2] = input_long[2] ^ mask;

      first = -788623387;
      second = -802991075;
      mixed = first + second;
      third = -392381316;
      mixed = mixed + third;
      mask = mixed - -731859350;
      input_long[3] = input_long[3] ^ mask;

      first = 127305753;
      second = -389499365;
      mixed = first ^ second;
      third = -833292394;
      mixed = mixed - third;
      mask = mixed + -241060717;
      input_long[4] = input_long[4] ^ mask;

      return int2byte(input_long);
    }

    first = -257519127;
    second = 439941112;
    mixed = first + second;
    third = -935052108;
    mixed = mixed + third;
    mask = mixed ^ 284239717;
    input_long[0] = input_long[0] ^ mask;

    first = -878690076;
    second = -659704693;
    mixed = first + second;
    third = -354520354;
    mixed = mixed ^ third;
    mask = mixed ^ -922410491;
    input_long[1] = input_long[1] ^ mask;

    first = -742963029;
    second = 292414035;
    mixed = first ^ second;
    third = 378820800;
    mixed = mixed + third;
    mask = mixed ^ -1841993024;
    input_long[2] = input_long[2] ^ mask;

    first = 45817599;
    second = -282714154;
    mixed = first + second;
    third = -955707183;
    mixed = mixed - third;
    mask = mixed - 465174728;
    input_long[3] = input_long[3] ^ mask;

    first = 682649278;
    second = 413006995;
    mixed = first - second;
    third = 146121224;
    mixed = mixed + third;
    mask = mixed ^ 1402103115;
    input_long[4] = input_long[4] ^ mask;

    return int2byte(input_long);
  }

  /**
    * Creates a device dependent registration key pair.
    * @param device_id null, use the current device id
    * @return KeyPair holding the key and its id
    */
  public static KeyPair createContentKey(byte[] device_id, int remot_key_nr) {
    // A null device_id is replaced by getDeviceId(), so callers pass null to key the current
    // device.
    if (device_id == null) {
      device_id = getDeviceId();
    }

    // ensure 20 Byte Key Length
    device_id = ensureKeyLength(device_id);

    KeyPair ret = new KeyPair();

    // The key number selects which of the three mask sets is applied to the device id.
    ret.Key = generate(remot_key_nr, device_id);

    // KeyId is derived from the masked key bytes, not from the raw device id.
    ret.KeyId = key2id(ret.Key);

    return ret;
  }
} // end class ApplicationKey
