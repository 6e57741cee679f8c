/*
 * Contract for building an SMS project: sender, caption, message type and body, start and finish
 * dates, receivers and filter conditions, then CreateProject.
 */
namespace SolsaNex.App.Services.Main
{
using System;
using Core;

public enum SmsType
{
Sms,
FlashSms,
WapSms,
VCard
}

/// <summary>
/// Comparison kinds for conditions; Empty and NotEmpty are listed alongside operators that compare
/// with a value.
/// </summary>
public enum Operation
{
Equals,
NotEquals,
StartsWith,
Contains,
NotEmpty,
Empty,
More,
Less,
MoreOrEqual,
LessOrEqual
}

public interface ICreateProjectService : IService
{
string Sender { get; set; }
string Caption { get; set; }

SmsType Type { get; set; }

Sms Sms { get; set; }

bool SendImideatly { get; set; }

DateTime StartDate { get; set; }
bool SendProlong { get; set; }
DateTime FinishDate { get; set; }

bool FilterAllConditions { get; set; }

Receiver[] Receivers { get; set; }
Condition[] Conditions { get; set; }

/// <summary>
/// Each Add and Update has overloads for conditions and receivers.
/// </summary>
void Add(Condition condition);
void Add(Condition[] conditions);
void Add(Receiver receiver);
void Add(Receiver[] receivers);
void Update(Receiver receiver);
void Update(Condition condition);

void CreateProject();

/// <summary>
/// Originators has only a getter; the source's own properties can still be set.
/// </summary>
IOriginatorsSource Originators { get; }

void ClearForm(string message);

void GenerateDefaultCaption();
}
}
