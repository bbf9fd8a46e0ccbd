/*
 * Exposes a get-only Unity YieldInstruction, the kind of value coroutines yield to wait.
 */
using UnityEngine;

public interface IYieldInstruction
{
    YieldInstruction Instruction { get; }
}
