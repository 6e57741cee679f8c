/*
 * A service contract for SMS templates with a current template, CRUD, reload, change events and
 * conversion to and from Sms.
 */
namespace SolsaNex.App.Services.Main
{
using Core;
using Dal;

public delegate void SmsTemplateEventHandler(SmsTemplate template);

public interface ISmsTemplatesService : IService
{
SmsTemplate Current { get; set; }

void Reload();

void Add(SmsTemplate template);
void Remove(SmsTemplate template);
void Change(SmsTemplate template);

event SmsTemplateEventHandler TemplatesReloaded;
event SmsTemplateEventHandler TemplateAdded;
event SmsTemplateEventHandler TemplateRemoved;
event SmsTemplateEventHandler TemplateChanged;
event SmsTemplateEventHandler CurrentChanged;

/// <summary>
/// GetSms and GetTemplate convert in opposite directions between templates and Sms.
/// </summary>
Sms GetSms(SmsTemplate template);

SmsTemplate GetTemplate(Sms sms);
}
}
